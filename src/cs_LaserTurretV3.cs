/*
 * Laser turret that redraws a reflecting beam every frame. Once the intro has ended, it runs one
 * behaviour: spinning, tracking the light orb within range, or switching the beam on and off on a
 * timer. The beam is a chain of LineRenderer children, one per Mirror-tagged object at Start plus
 * one, which drawLaserBeam fills from successive raycasts that bounce off mirrors. A player hit by
 * the beam or touching the turret's trigger dies, and a Missile-tagged object hit by the beam is
 * destroyed. A ring at rangeDistance shows while the right mouse button is held.
 */
using UnityEngine;
using System.Collections;

public class cs_LaserTurretV3 : MonoBehaviour
{

    /// <summary>
    /// Set to this in Awake, so with several turrets it refers to whichever one ran Awake last.
    /// </summary>
    public static cs_LaserTurretV3 laserCatControl;

    public GameObject turretBarrel;

	public ParticleSystem laserChargeUp;

	Transform orbTarget;
	/// <summary>
	/// Static, so all turrets share it. trackOrb sets it while the orb exists and is in range, and
	/// clears it when the orb is out of range.
	/// </summary>
	public static bool isLockOn;
	public bool isGuard;
	public Vector3 guardPos = new Vector3(0, 0, 70);

    public enum LaserTurretState { IdleMode, SpinMode, TrackMode, TimeMode };
    public float turretSpeed = 20f;

    public LaserTurretState LTurretState;

    public float rangeDistance, laserCoolDownTimer, laserDelay;
    public float laserLength = Mathf.Infinity;

    /// <summary>
    /// Counted in Start: iMaxReflections is the number of Mirror-tagged objects at that moment, and
    /// iRays is one more.
    /// </summary>
    public int iRays, iMaxReflections;

    public Vector3 laserStartDir;
    /// <summary>
    /// A static copy of laserStartDir taken in Start. The timer cycle changes laserStartDir but not
    /// this copy.
    /// </summary>
    public static Vector3 currentLaserStartDir;
    public Transform laserSource;

    public GameObject masterLaser;

    public ParticleSystem sparkCollisionPoint;

    public GameObject goMissileExplosion;
    public Color laserBeamColour;

    public LayerMask maskLayer;

    LineRenderer line;

    public int segments;
    public float xRadius, yRadius;

    GameObject[] laserArray;
    LineRenderer laserLine;

    public bool isRifleFacingLeft;
    bool rifleFacingRight = true;

    float tmpLaserTimer;

    /// <summary>
    /// Makes the mode behaviour start only once, on the first frame the game state allows it.
    /// </summary>
    bool selectedOnce;

    public GameObject body;

    void Awake()
    {
        laserCatControl = this;
    }

    // Use this for initialization
    void Start()
    {

        currentLaserStartDir = laserStartDir;

        orbTarget = GameObject.FindWithTag("LightOrb").transform;

        //set radii
        xRadius = yRadius = rangeDistance;

        //draw range radius
        segments = 36;
        line = gameObject.GetComponent<LineRenderer>();
        line.SetVertexCount(segments + 1);
        line.SetWidth(0.15f, 0.15f);
        line.useWorldSpace = false;
        CreatePoints();

        // For example, 2 mirrors give 3 segments: source to the first mirror, first mirror to
        // second mirror, and second mirror to whatever stops the beam. Mirrors added after Start
        // get no segment of their own.
        iMaxReflections = GameObject.FindGameObjectsWithTag("Mirror").Length;
        iRays = iMaxReflections + 1;

        laserArray = new GameObject[iRays];

        for (int i = 0; i < iRays; i++)
        {
            GameObject laserInstance = Instantiate(masterLaser) as GameObject;

            laserInstance.tag = "LaserBeam";

            laserInstance.transform.parent = gameObject.transform;

            laserArray[i] = laserInstance;
            laserLine = laserArray[i].GetComponent<LineRenderer>();
            laserLine.SetColors(laserBeamColour, laserBeamColour);
        }

        // The range ring stays hidden until a right-click.
        line.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Redrawn every frame in every mode, before the mode logic runs.
        drawLaserBeam(laserSource.position, iRays);

        if (!cs_Gamecontroller.exitBool && cs_Gamecontroller.introEnded && !selectedOnce && !cs_Gamecontroller.dialogue)
        {
            selectedOnce = true;

            switch (LTurretState)
            {
                case LaserTurretState.SpinMode:
                    {
                        StartCoroutine("spinTurret");
                        break;
                    }
                case LaserTurretState.TrackMode:
                    StartCoroutine("trackOrb");
                    break;
                case LaserTurretState.TimeMode:
                    timeTurret();
                    break;
            }
        }

        if (LTurretState == LaserTurretState.SpinMode)
        {
            var quat = new Quaternion();
            Vector3 localScale = transform.localScale;

            quat = body.transform.rotation;

            // At 90 to 270 degrees the turret points left. The y scale and the body's y rotation
            // are flipped there to keep the sprite upright.
            if (transform.eulerAngles.z >= 90 && transform.eulerAngles.z <= 270)
            {
                localScale.y = -0.9f;
                quat = Quaternion.Euler(quat.eulerAngles.x, 180, quat.eulerAngles.z);
            }
            else
            {
                localScale.y = 0.9f;
                quat = Quaternion.Euler(quat.eulerAngles.x, 0, quat.eulerAngles.z);
            }

            transform.localScale = localScale;
            body.transform.rotation = quat;
        }
    
		//If the player is using the laser sight (right click) then draw the laser sight
		if(Input.GetMouseButtonDown(1))
		{
			line.enabled = true;
		}
		
		//If the player is no longer using the laser sight, then do not draw the laser sight
		if(Input.GetMouseButtonUp(1))
		{
			line.enabled = false;
		}
	}

    void drawLaserBeam(Vector3 startPosition, int numOfReflections)
    {
        RaycastHit2D hit;
        // laserStartDir is a local direction, so the beam follows the turret's rotation.
        Vector3 dir = transform.TransformDirection(laserStartDir);

        // Each pass draws segment i. A Mirror hit starts the next segment at the hit point, and a
        // stopping hit or a miss collapses every later segment.
        for (int i = 0; i < numOfReflections; i++)
        {
            // Only colliders on the layers in maskLayer are hit. The cast starts just past
            // startPosition, so a ray leaving a mirror does not hit that mirror again at once.
            hit = Physics2D.Raycast(startPosition + dir * 0.01f, dir, laserLength, maskLayer);


            if (hit.collider != null && hit.collider)
            {
                laserArray[i].transform.position = transform.position;

                laserLine = laserArray[i].GetComponent<LineRenderer>();

                laserLine.SetPosition(0, new Vector3(startPosition.x, startPosition.y, 0));
                laserLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, 0));

                sparkCollisionPoint.enableEmission = true;
                sparkCollisionPoint.gameObject.transform.FindChild("sparksBurst").particleSystem.enableEmission = true;
                sparkCollisionPoint.Emit(1);

                sparkCollisionPoint.transform.position = hit.point;
                sparkCollisionPoint.transform.rotation = Quaternion.LookRotation(hit.normal);

                //kill player & target destroyed
                if (hit.collider.tag == "Player")
                {
                    // The beam does not stop here. startPosition and dir are unchanged, so the
                    // next segment repeats the same cast; the same holds after a Missile hit.
                    hit.collider.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
                    Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);
                }

                else if (hit.collider.tag == "Mirror")
                {
                    // Reflects the incoming direction, from startPosition to the hit point with z
                    // flattened to 0, about the surface normal.
                    dir = Vector3.Reflect(((new Vector3(hit.point.x, hit.point.y, 0)) - (new Vector3(startPosition.x, startPosition.y, 0))).normalized, hit.normal);

                    startPosition = new Vector3(hit.point.x, hit.point.y, 0);

                }
                else if (hit.collider.tag == "Missile")
                {
                    Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);
                    Destroy(hit.collider.gameObject);
                }
                else
                {
                    // Mirror is handled above, so this test passes for any tag except LaserBeam.
                    if (hit.collider.gameObject.tag != "Mirror" && hit.collider.gameObject.tag != "LaserBeam")
                    {
                        // Skips past the segment just drawn and collapses every later one to a
                        // single point at masterLaser, which hides them. i ends at
                        // numOfReflections, which also ends the outer loop.
                        i++;

                        for (; i < numOfReflections; i++)
                        {
                            laserArray[i].transform.position = transform.position;
                            laserLine = laserArray[i].GetComponent<LineRenderer>();
                            laserLine.SetPosition(0, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                            laserLine.SetPosition(1, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                        }
                    }
                }
            }
            else
            {
                // When nothing is hit, the segment is drawn 100 units along dir, and the sparks
                // are switched off and parked at its end.
                Vector3 hideDir = startPosition + dir * 100;

                laserArray[i].transform.position = transform.position;
                laserLine = laserArray[i].GetComponent<LineRenderer>();
                laserLine.SetPosition(0, new Vector3(startPosition.x, startPosition.y, 0));
                laserLine.SetPosition(1, new Vector3(hideDir.x, hideDir.y, 0));

                sparkCollisionPoint.enableEmission = false;
                sparkCollisionPoint.gameObject.transform.FindChild("sparksBurst").particleSystem.enableEmission = false;
                sparkCollisionPoint.transform.position = hideDir;

                sparkCollisionPoint.transform.rotation = Quaternion.LookRotation(hideDir.normalized);

                i++;

                for (; i < numOfReflections; i++)
                {
                    laserArray[i].transform.position = transform.position;
                    laserLine = laserArray[i].GetComponent<LineRenderer>();
                    laserLine.SetPosition(0, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                    laserLine.SetPosition(1, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                }
            }
        }
    }

    IEnumerator spinTurret()
    {
        yield return 0;

        // Turns turretSpeed degrees per second about z. Each run waits one frame, turns, then
        // starts a fresh copy of itself instead of looping.
        transform.Rotate(new Vector3(0, 0, turretSpeed) * Time.deltaTime);

        StartCoroutine("spinTurret");
    }

    IEnumerator trackOrb()
    {
        yield return 0;

        if (orbTarget != null)
        {
            isLockOn = true;
            Vector3 targetDir = orbTarget.position - transform.position;

            var tmpQuat = transform.rotation;

            // Zeroes the quaternion's x and y components so that only rotation about z is kept
            // before aiming.
            tmpQuat.x = 0;
            tmpQuat.y = 0;

            transform.rotation = tmpQuat;
            if (targetDir.magnitude < rangeDistance)
            {
                FlipRifleDirection();

                // The rotation that carries local right onto the direction of the orb.
                Quaternion rot = Quaternion.FromToRotation(Vector2.right, targetDir);

                // The Lerp factor is deltaTime * turretSpeed. At 60 fps and the default 20 it is
                // about 0.33, closing a third of the gap each frame. With frames of 0.05 s or
                // longer it reaches 1 and snaps.
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * turretSpeed);
            }
            else
            {
                isLockOn = false;
                if (isGuard)
                {
                    // guardPos defaults to 70 degrees about z.
                    Quaternion rot = Quaternion.Euler(guardPos);

                    transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * turretSpeed);
                }
            }
        }

        StartCoroutine("trackOrb");
    }

    void timeTurret()
    {
        Transform laserCharge = transform.FindChild("LaserCharge");
		// Charge particles live 2.5 s. The on-off cycle begins after laserDelay seconds, through
		// Delay.
		laserCharge.GetComponent<ParticleSystem>().startLifetime = 2.5f;
		
		StartCoroutine ("Delay");
    }
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds (laserDelay);
		
		StartCoroutine ("laser");

        StopCoroutine("Delay");
	}

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.tag == "Player")
        {
            colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            Instantiate(goMissileExplosion, colliderVar.gameObject.transform.position, colliderVar.gameObject.transform.rotation);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
        }
    }

	IEnumerator laser()
	{
        laserChargeUp.Emit(0);

		yield return new WaitForSeconds(laserCoolDownTimer);

		// For the next two cooldown waits the beam direction keeps only laserStartDir's y and z
		// parts; x is then restored to -1 or 1 by facing. With a 1 s cooldown, each cycle gives 1
		// s with the restored direction and 2 s with x cleared.
		laserStartDir.x = 0;
        sparkCollisionPoint.gameObject.transform.FindChild("sparksBurst").particleSystem.enableEmission = false;
        yield return new WaitForSeconds(laserCoolDownTimer);
        laserChargeUp.Emit(1);
        
        yield return new WaitForSeconds(laserCoolDownTimer);

        if (isRifleFacingLeft)
        {
            laserStartDir.x = -1;
        }
        else
        {
            laserStartDir.x = 1;
        }

        laserChargeUp.Emit(1);
        // Restarts itself instead of looping, as spinTurret and trackOrb do.
        StartCoroutine("laser");
	}

    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;

        // Draws the same ring as the missile: 36 steps of 10 degrees starting at 20 degrees, with
        // radius rangeDistance, and the last point repeating the first.
        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xRadius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yRadius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }

    /// <summary>
    /// Rotating +x toward a target on the left turns the sprite upside down, so y scale is negated
    /// whenever the orb crosses to the other side. rifleFacingRight remembers the side last
    /// handled, and a heading of exactly 0 changes nothing.
    /// </summary>
    private void FlipRifleDirection()
    {
        if(GameObject.FindGameObjectWithTag("LightOrb") != null)
        {
            Vector3 localScale = transform.localScale;
            GameObject lightOrb = GameObject.FindGameObjectWithTag("LightOrb");
            float heading = lightOrb.transform.position.x - transform.position.x;

            if (heading < 0 && rifleFacingRight)
            {
                localScale.y *= -1;
                rifleFacingRight = false;
            }
            if (heading > 0 && !rifleFacingRight)
            {
                localScale.y *= -1;
                rifleFacingRight = true;
            }

            transform.localScale = localScale;
        }
    }
}
