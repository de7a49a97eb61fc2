/*
 * Steers a missile toward a target and blows it up on contact or when its lifetime runs out. Awake
 * caches the player and the light orb; each physics step, searchNDestroy picks a target, then
 * FixedUpdate sets velocity and rotation toward it. Hitting a player without a bubble, a wall or a
 * beam destroys the missile, and the player dies. Touching a turret or bubble trigger destroys
 * both the missile and that object.
 */
using UnityEngine;

public class cs_Missile : MonoBehaviour
{
    public Transform attackTarget;
    public Rigidbody2D missileRigBody;
    public GameObject goMissileExplosion;
    public AudioClip explosionSfx;

    private float missileLifeTime = 12.0f;
    public float velocity = 7.0f;
    public float torque = 5.0f;
    public ParticleSystem missileTrail;
    private float tmpMissileLtime;

	protected float playerDetection;

    protected GameObject[] gamObjsArray = new GameObject[2];

    public virtual void Awake()
    {
        tmpMissileLtime = missileLifeTime;
        // Both targets are looked up once, here; if either is missing at spawn time,
        // searchNDestroy skips its null entry.
        gamObjsArray[0] = GameObject.FindWithTag("Player");
        gamObjsArray[1] = GameObject.Find("prefb_LightOrb");
    }
    // Use this for initialization
    public virtual void Start()
    {
        missileTrail.enableEmission = false;
        missileTrail.Clear();
        missileRigBody = transform.rigidbody2D;

		// Compared against a squared distance, so 10 means a player within about 3.16 units, the
		// square root of 10.
		playerDetection = 10.0f;
    }

    void FixedUpdate()
    {
        searchNDestroy();

        #region update missile trail and fire
        //check missile exist or attackTarget exis
        if (attackTarget == null || missileRigBody == null)
        {
            missileTrail.enableEmission = false;
            return;
        }
        else
        {
            missileRigBody.velocity = transform.forward * velocity;
            missileTrail.enableEmission = true;
        }

        //rotate on local x axis
        Vector3 rot = attackTarget.position - transform.position;
        // Angle in degrees from the missile to the target, applied about the z axis; e.g. a target
        // straight above gives 90.
        float rotZ = Mathf.Atan2(rot.y, rot.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);

        #endregion
    }

    void Update()
    {
        //count down missile life cycle
        tmpMissileLtime -= Time.deltaTime;

        if (tmpMissileLtime < 0)
        {
            //Destroy effect
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
            // Destroy takes effect only at the end of the frame, so transform is still valid for
            // the Instantiate that follows.
            Destroy(this.gameObject);
            Instantiate(goMissileExplosion, transform.position, transform.rotation);

            ResetTimer();
        }
    }

    /// <summary>
    /// Runs only while some object tagged LightOrb exists. The player is checked first and wins
    /// when within detection range; otherwise the orb is picked whenever its tag is LightOrb. The
    /// missile is also moved straight toward the chosen target by velocity times deltaTime, on top
    /// of its rigidbody velocity.
    /// </summary>
    public virtual void searchNDestroy()
    {
        //Find and lock onto the closest player
        if (GameObject.FindGameObjectWithTag("LightOrb") != null)
        {
            foreach (GameObject searchPlayer in gamObjsArray)
            {
				if (searchPlayer == null)
					continue;

				float distance = (searchPlayer.transform.position - transform.position).sqrMagnitude;

				if ((searchPlayer.tag == "Player" && distance < playerDetection) || 
                    searchPlayer.tag == "LightOrb")
				{
		                attackTarget = searchPlayer.transform;

		                //Do the motion
		                transform.position = Vector3.MoveTowards(transform.position,
		                                                          attackTarget.position, velocity * Time.deltaTime);
		                //stop looping
		                break;
				}
            }
        }
    }


    void OnCollisionEnter2D(Collision2D collisionVar)
    {
        // A player with a bubble gets no effect from this handler.
        if (collisionVar.gameObject.tag == "Player" && 
            collisionVar.gameObject.GetComponent<cs_Player>().hasBubble == false)
        {
            //Destroy effect
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();

            cs_AudioManager.Instance.
           Play(explosionSfx, cs_AudioManager.SFXVol);

            Destroy(this.gameObject);

            collisionVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            Instantiate(goMissileExplosion, transform.position, transform.rotation);
            missileTrail.Stop();
        }
        if (collisionVar.gameObject.tag == "Wall" ||
            collisionVar.gameObject.tag == "Beam")
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
            Destroy(this.gameObject);

            cs_AudioManager.Instance.
           Play(explosionSfx, cs_AudioManager.SFXVol);

            Instantiate(goMissileExplosion, transform.position, transform.rotation);
            missileTrail.Stop();
        }
    }

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        // Destroys both the missile and the turret or bubble it touches.
        if (colliderVar.gameObject.tag == "Turret" || colliderVar.gameObject.tag == "Bubble")
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
            Destroy(this.gameObject);

            cs_AudioManager.Instance.
           Play(explosionSfx, cs_AudioManager.SFXVol);

            //hit the turret object and destroys it
            Destroy(colliderVar.gameObject);
            Instantiate(goMissileExplosion, transform.position, transform.rotation);
            missileTrail.Stop();
        }
    }

    void OnTriggerExit2D(Collider2D colliderVar)
    {
        // Leaving any trigger makes the missile's collider solid, so later contact with walls,
        // beams and players is reported through OnCollisionEnter2D.
        transform.GetComponent<PolygonCollider2D>().isTrigger = false;
    }

    void ResetTimer()
    {
        tmpMissileLtime = missileLifeTime;
    }
}
