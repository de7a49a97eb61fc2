/*
 * Missile turret driven by a coroutine state machine. NextState starts the coroutine named after
 * the current aiMBotState, and the Idle and Attack coroutines wait until that field changes, then
 * call NextState again. In Attack the turret launches homing missiles under its parent, notifies
 * the parent's cs_Event1Trigger, and sets the static cs_Event1Trigger.startCheck, which it clears
 * on leaving Attack. End plays its animation and hands on to no further state. While falling is
 * set, the turret slides back to the position recorded in Awake.
 */
using UnityEngine;
using System.Collections;

public class cs_Event1MissileTurret : MonoBehaviour
{
    public int ID;
    public Vector3 originalPos;

    public enum AimBotState { Idle, Attack, End };

    public AimBotState aiMBotState;
    public Transform playerTarget, orbTarget;

    public Animator mlbAnime;

    public GameObject homingMissilePF;

    protected int homingMissileCount;

    //For the falling down homing missile turret in Event 1
    public bool falling;

    //For Event 2
    protected Transform myTransform;
    protected Vector3 walkAmount;
    protected GameObject lightOrbObj, darkOrbObj;
    Animator anim;
    public GameObject dust;
    public bool dustSpawned;
    protected float origX;

    public float walkDistance = 3.0f;
    public float walkSpeed = 2.0f;
    public bool facingLeft = true;
    protected float walkingDirection = 1.0f;
    protected float tmpSpeed;

    float lerpDuration = 5;
    Color lerpValue;

    //SFX 
    public AudioClip shootSFX;
    public float volumeMod = 1.0f;

    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        // Recorded before Start so that falling and spawnDust use the placed position.
        originalPos = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        origX = transform.position.x;

        foreach (Transform child in transform)
        {
            if (child.name == "Rocket")
            {
                // anim is set only if a child is named Rocket, and every state coroutine uses it.
                anim = child.GetComponent<Animator>();
            }
        }

        playerTarget = GameObject.FindWithTag("Player").transform;
        orbTarget = GameObject.FindWithTag("LightOrb").transform;

        tmpSpeed = -walkSpeed;

        lerpValue = this.transform.GetComponent<SpriteRenderer>().color;
        //Start the Finite State Machine
        NextState();

    }

    // Update is called once per frame
    void Update()
    {
        if (falling)
        {
            // Moves 0.5 units per frame, with no deltaTime scaling.
            transform.position = Vector3.MoveTowards(transform.position, originalPos, 0.5f);

        }
    }

    IEnumerator IdleState()
    {
        anim.SetBool("heatingUp", false);
        this.transform.GetComponent<SpriteRenderer>().color = Color.gray;
        while (aiMBotState == AimBotState.Idle)
            yield return 0;
        NextState();
    }

    IEnumerator AttackState()
    {
        anim.SetBool("heatingUp", true);

        while (aiMBotState == AimBotState.Attack)
        {
            // The step uses one frame's deltaTime, but each pass waits at least 0.25 s, so the
            // tint moves only a little toward green on each pass.
            lerpValue = Color.Lerp(lerpValue, Color.green, Time.deltaTime / lerpDuration);

            transform.GetComponent<SpriteRenderer>().color = lerpValue;

            yield return new WaitForSeconds(0.25f);

            // homingMissileCount stays raised for the 0.25 s after a launch. Together with the
            // first wait, a missile leaves at most about every half second.
            if (homingMissileCount < 1)
            {
                // Keeps the turret's x and y and takes the player's z.
                Vector3 newPos = new Vector3(transform.position.x, transform.position.y, playerTarget.transform.position.z);
				
				cs_Singleton<cs_AudioManager>.Instance.Play(shootSFX, cs_AudioManager.SFXVol*(0.1f/volumeMod));

                var homingMiss = Instantiate(homingMissilePF, newPos, Quaternion.identity) as GameObject;
                // The explosion script looks for this exact name to chain detonations.
                homingMiss.name = "Event1Miss";
                homingMiss.transform.parent = gameObject.transform.parent;
                gameObject.transform.parent.GetComponent<cs_Event1Trigger>().UpdateMissileSpawn();



                homingMissileCount++;
                yield return new WaitForSeconds(0.25f);

                homingMissileCount--;
                cs_Event1Trigger.startCheck = true;
            }
            yield return 0;
        }

        cs_Event1Trigger.startCheck = false;

        NextState();

    }
    IEnumerator EndState()
    {
        anim.SetBool("ending", true);
        while (aiMBotState == AimBotState.End)
            yield return 0;
    }

    public void NextState()
    {
        // For example, Attack gives AttackState. If an enum value and its state method are not
        // renamed together, GetMethod returns null and the Invoke call fails.
        string methodName = aiMBotState.ToString() + "State";
        System.Reflection.MethodInfo info = GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }
    public void Flip()
    {
        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;

        facingLeft = !facingLeft;
    }

    public float GetDistance(Transform Target)
    {

        // Returns 0 whenever the player or the light orb is missing, whatever Target is.
        if (GameObject.FindWithTag("Player") != null && GameObject.FindWithTag("LightOrb") != null)
        {
            return (Target.position - myTransform.position).magnitude;
        }
        return 0;

    }

    public void spawnDust()
    {
        if (!dustSpawned)
        {
            var dustPos = originalPos;
            // Dust appears 0.5 units below the recorded position, and only once, guarded by
            // dustSpawned.
            dustPos.y -= 0.5f;
            Instantiate(dust, dustPos, Quaternion.identity);
            dustSpawned = true;
        }
    }


}
