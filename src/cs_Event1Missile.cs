/*
 * A short-lived homing missile that draws a ring around itself and fades the ring from green
 * toward red. It explodes 2.25 seconds after Start unless a collision or trigger sets it off
 * sooner. Awake gathers up to three candidate targets, and searchNDestroy, an override from
 * cs_Missile, steers toward the first one that qualifies. Every way of exploding goes through
 * Detonate, which spawns the explosion under the missile's parent, notifies the cs_Event1Trigger
 * on that parent and destroys the missile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cs_Event1Missile : cs_Missile
{

    float lerpDuration;
    float detonationTime;
    Color lerpValue;
    /// <summary>
    /// Squared distance limit for chasing the light orb. It is compared with sqrMagnitude, so 40
    /// means a radius of about 6.3 units.
    /// </summary>
    float orbDetection;
    public GameObject ExplosionPF;

    LineRenderer line;

    public int segments;
    public float xRadius, yRadius;


    // Use this for initialization
    public override void Awake()
    {
        // Order matters, because searchNDestroy takes the first entry that qualifies. Entries are
        // null when nothing is found, and those are skipped.
        gamObjsArray = new GameObject[3];

        gamObjsArray[0] = GameObject.FindWithTag("Player");
        gamObjsArray[1] = GameObject.Find("prefb_LightOrb");
        gamObjsArray[2] = GameObject.Find("prefb_Event1Target");
    }


    // Use this for initialization
    public override void Start()
    {
        base.Start();

        detonationTime = 2.25f;

        lerpDuration = detonationTime - 0.3f;

        orbDetection = 40f;

        velocity = 6f;

        lerpValue = Color.green;

        StartCoroutine("CountDown");

        xRadius = 1.5f;
        yRadius = 1.5f;


        segments = 36;
        line = gameObject.GetComponent<LineRenderer>();
        // One vertex more than segments, so the last point repeats the first and closes the ring.
        line.SetVertexCount(segments + 1);
        line.SetWidth(0.25f, 0.25f);
        line.useWorldSpace = false;

        CreatePoints();
    }

    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;

        // Starts at 20 degrees and steps 360/segments, which is 10 degrees for 36 segments. Sin
        // gives x and cos gives y, so with radius 1.5 the first point is about (0.51, 1.41), and
        // point 36, at 380 degrees, lands on it again.
        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xRadius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yRadius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }


    void Update()
    {   

            // Each frame closes a fraction deltaTime/lerpDuration of the remaining gap, so the
            // colour nears red without reaching it at a fixed time.
            lerpValue = Color.Lerp(lerpValue, Color.red, Time.deltaTime / lerpDuration);

            transform.GetComponent<LineRenderer>().SetColors(lerpValue, lerpValue);
    }

    public override void searchNDestroy()
    {

        foreach (GameObject availableObj in gamObjsArray)
        {
            if (availableObj == null)
                continue;

            var distance = availableObj.transform.position - transform.position;

            // && binds tighter than ||, so an EventTarget is chosen at any distance while a
            // LightOrb must be within range. The entry found by the Player tag meets neither test.
            if (availableObj.tag == "LightOrb" && distance.sqrMagnitude < orbDetection || availableObj.tag == "EventTarget")
            {

                attackTarget = availableObj.transform;
                // Moves at most velocity * deltaTime per call, which is 6 units per second.
                transform.position = Vector3.MoveTowards(transform.position, attackTarget.position, velocity * Time.deltaTime);
                break;
            }

        }

    }

    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(detonationTime);

        Detonate();
    }

    public void Detonate()
    {
        var pos = this.transform.position;

		var explosion = Instantiate (ExplosionPF, pos, Quaternion.identity) as GameObject;
        explosion.name = "Explosion";
        explosion.transform.parent = gameObject.transform.parent;
        // Needs a parent carrying cs_Event1Trigger; the turret spawns the missile under its own
        // parent, on which it calls the same component.
        gameObject.transform.parent.GetComponent<cs_Event1Trigger>().UpdateMissileDisplay();

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();

        Destroy(gameObject);
    }
    void OnCollisionEnter2D(Collision2D collisionVar)
    {
        // A player with hasBubble set does not set the missile off on contact; the bubble itself
        // is handled in OnTriggerEnter2D.
        if (collisionVar.gameObject.tag == "Player" && !collisionVar.gameObject.GetComponent<cs_Player>().hasBubble)
        {

            Detonate();

        }
        if (collisionVar.gameObject.tag == "Wall" || collisionVar.gameObject.tag == "Beam")
        {
            Detonate();
        }
    }

    void OnTriggerEnter2D(Collider2D colliderVar)
    {

        if (colliderVar.gameObject.tag == "Bubble")
        {
            Detonate();
            Destroy(colliderVar.gameObject);
        }
    }

}
