/*
 * Draws a reflecting laser from pooled LineRenderer segments, one per Mirror in the scene plus
 * one. Each frame, drawLaserBeam casts from laserSource along laserStartDir turned into world
 * space. On a Mirror it bounces, a Player it hits is set to Die, a Missile it hits is destroyed,
 * and on any other tag the unused segments collapse. Rotation modes run only after
 * cs_Gamecontroller's intro and outside dialogue. TimeMode turns the beam on and off by switching
 * laserStartDir.x between -1 and 0 through chained coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cs_LaserTurretV2 : MonoBehaviour
{



    public GameObject turretBarrel;

    private Transform orbTarget;

    public enum LaserTurretState
    {
        IdleMode,
        SpinMode,
        TrackMode,
        TimeMode
    };

    public bool isLockOn = false;
    public bool isGuard = false;
    public float rangeDistance;

    public LaserTurretState LTurretState;


    public int segments;
    public float xRadius;
    public float yRadius;
    LineRenderer line;

    public Color laserBeamColour;

    /// <summary>
    /// Index i holds the segment drawn by the i-th cast in drawLaserBeam.
    /// </summary>
    private GameObject[] laserArray;
    private LineRenderer laserLine;

    public int iRays;
    public int iMaxReflections;
    public Vector3 laserStartDir;
    public Transform laserSource;

    public GameObject masterLaser;

    public float turretSpeed = 20f;
    /// <summary>
    /// Infinity means casts have no length limit unless this is set in the inspector.
    /// </summary>
    public float laserLength = Mathf.Infinity;

    public float laserCoolDownTimer;
    public float laserDelay;
    float tmpLaserTimer;
    public Vector3 guardPos = new Vector3(0, 0, 70);


    public GameObject goMissileExplosion;

    public LayerMask maskLayer;
    void Start()
    {
        orbTarget = GameObject.FindWithTag("LightOrb").transform;
        // The range circle uses rangeDistance as its radius, as in TrackMode's circle drawing.
        xRadius = yRadius = rangeDistance;
        segments = 36;
        line = gameObject.GetComponent<LineRenderer>();
        line.SetVertexCount(segments + 1);
        line.SetWidth(0.15f, 0.15f);
        line.useWorldSpace = false;
        // Counted once at Start, so mirrors that appear later get no extra segments.
        iMaxReflections = GameObject.FindGameObjectsWithTag("Mirror").Length;
        // For example, 2 mirrors give 3 rays: source to mirror, mirror to mirror, mirror to end.
        iRays = iMaxReflections + 1;
        laserArray = new GameObject[iRays];
        for (int i = 0; i < iRays; ++i)
        {
            GameObject clone = Instantiate(masterLaser) as GameObject;
            // A hit on a LaserBeam-tagged collider draws up to it but does not collapse the
            // remaining segments.
            clone.tag = "LaserBeam";
            clone.transform.parent = gameObject.transform;
            laserArray[i] = clone;


            laserLine = laserArray[i].GetComponent<LineRenderer>();
            // Each segment gets laserBeamColour at both ends.
            laserLine.SetColors(laserBeamColour, laserBeamColour);
            
        }

        line.enabled = false;



    }

    void Update()
    {

        // This runs before the game-state check, so the beam is drawn and still hits things while
        // intro or dialogue stops rotation.
        drawLaserBeam(laserSource.position, iRays);

        if (cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue)
        {
            switch (LTurretState)
            {
                case LaserTurretState.SpinMode:
                    spinTurret();
                    break;
                case LaserTurretState.TrackMode:
                    trackOrb();
                    break;
                case LaserTurretState.TimeMode:
                    timeTurret();
                    break;
            }
        }

        if (Input.GetMouseButtonDown(1)) { line.enabled = true; }

        if (Input.GetMouseButtonUp(1))
        {
            line.enabled = false;
        }

    }

    void drawLaserBeam(Vector3 startPosition, int numOfReflections)
    {

        // Turning the local direction into world space makes the beam follow the turret's
        // rotation. TimeMode changes laserStartDir.x, which changes the direction used here.
        Vector3 startDir = transform.TransformDirection(laserStartDir);

        // The inner loops also advance i, and once they fill the rest the outer loop ends.
        for (int i = 0; i < numOfReflections; ++i)
        {

            // Same layer mask as cs_Laser. The cast starts just past startPosition, so a ray leaving
            // a mirror does not hit that mirror again at once.
            RaycastHit2D hit = Physics2D.Raycast(startPosition + startDir * 0.01f, startDir, laserLength, maskLayer);
                                                                                                                                                                                               


            if (hit.collider != null)
            {
                laserArray[i].transform.position = transform.position;


   
                laserLine = laserArray[i].GetComponent<LineRenderer>();
                // Points are written as world x and y with z set to 0.
                laserLine.SetPosition(0, new Vector3(startPosition.x, startPosition.y, 0));
                laserLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, 0));

                if(hit.collider.tag == "Player")
                {
                    hit.collider.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
                    Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);
                    GameObject cmr = GameObject.FindGameObjectWithTag("MainCamera");
                    cmr.GetComponent<cs_CameraShake>().screenShake();
                }



                else if (hit.collider.tag == "Mirror")
                {
                    // Reflects the incoming direction about the surface normal: incoming (1,0) on
                    // normal (-1,0) gives (-1,0).
                    startDir = Vector3.Reflect((new Vector3(hit.point.x, hit.point.y, 0) - new Vector3(startPosition.x, startPosition.y, 0)).normalized, hit.normal);
  
                    // The next cast starts at the contact, and the 0.01 offset in the cast keeps
                    // it off this mirror.
                    startPosition = new Vector3(hit.point.x, hit.point.y, 0);
                }
                else if (hit.collider.tag == "Missile")
                {
                    Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);
                    Destroy(hit.collider.gameObject);
                    GameObject cmr = GameObject.FindGameObjectWithTag("MainCamera");
                    cmr.GetComponent<cs_CameraShake>().screenShake();
                }

                else if (hit.collider.gameObject.tag != "Mirror" && hit.collider.gameObject.tag != "LaserBeam")
                {
                    // Any other tag ends the beam here. Each later segment becomes a zero-length
                    // line at masterLaser's position, so it draws nothing.
                    ++i;
                    for (; i < numOfReflections; ++i)
                    {
                        laserArray[i].transform.position = transform.position;

                        laserLine = laserArray[i].GetComponent<LineRenderer>();
                        laserLine.SetPosition(0, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                        laserLine.SetPosition(1, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                    }
                }
            }

            else
            {
                // With no hit, the segment is drawn a fixed 100 units rather than laserLength.
                Vector3 endPosition = startPosition + (startDir * 100.0f);

                laserArray[i].transform.position = transform.position;

                laserLine = laserArray[i].GetComponent<LineRenderer>();
                laserLine.SetPosition(0, new Vector3(startPosition.x, startPosition.y, 0));
                laserLine.SetPosition(1, new Vector3(endPosition.x, endPosition.y, 0));
                // Step past the segment just drawn before collapsing the rest.
                ++i;

                for (; i < numOfReflections; ++i)
                {
                    laserArray[i].transform.position = transform.position;

                    laserLine = laserArray[i].GetComponent<LineRenderer>();
                    laserLine.SetPosition(0, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                    laserLine.SetPosition(1, new Vector3(masterLaser.transform.position.x, masterLaser.transform.position.y, 0));
                }
            }
        }
    }


    // =============================== //


    void spinTurret()
    {
        transform.Rotate(new Vector3(0, 0, turretSpeed * Time.deltaTime));
    }


    void trackOrb()
    {

        CreatePoints();

        if (orbTarget != null)
        {
            isLockOn = true;
            Vector3 targetDir = orbTarget.position - transform.position;
            if (targetDir.magnitude < rangeDistance)
            {
                Quaternion targetRot = Quaternion.FromToRotation(-Vector2.right, targetDir);
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * turretSpeed);
            }
            else
            {
                isLockOn = false;
                if (isGuard)
                {
                    Quaternion lookRot = Quaternion.Euler(guardPos);
                    transform.rotation = Quaternion.Lerp(transform.rotation, lookRot, Time.deltaTime * turretSpeed);
                }
            }
        }
    }



    void timeTurret()
    {

        // Runs each Update while in TimeMode, and each call starts another Delay.
        StartCoroutine("Delay");
    }


    /// <summary>
    /// After laserDelay seconds this starts the off/on cycle.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(laserDelay);
        StartCoroutine("deactivatelaser");
        StopCoroutine("Delay");

    }



    /// <summary>
    /// The turret's own trigger kills a Player that touches it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.tag == "Player")
        {
            colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            Instantiate(goMissileExplosion, colliderVar.gameObject.transform.position, colliderVar.gameObject.transform.rotation);
        }
    }


    /// <summary>
    /// Waits laserCoolDownTimer seconds, turns the beam off by zeroing x, then hands over to
    /// activateLaser.
    /// </summary>
    IEnumerator deactivatelaser()
    {
        yield return new WaitForSeconds(laserCoolDownTimer);
        laserStartDir.x = 0;
        StopCoroutine("deactivatelaser");
        StartCoroutine("activateLaser");

    }


    /// <summary>
    /// Waits laserCoolDownTimer seconds, turns the beam back on with x = -1, then restarts
    /// deactivatelaser. With a cooldown of 2, the beam is off from delay+2 s and back on at delay+4
    /// s.
    /// </summary>
    IEnumerator activateLaser()
    {
        yield return new WaitForSeconds(laserCoolDownTimer);
        laserStartDir.x = -1;
        StopCoroutine("deactivatelaser");
        StartCoroutine("deactivatelaser");
    }

    /// <summary>
    /// Writes segments + 1 points starting at 20 degrees, the last one closing the circle.
    /// </summary>
    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;
        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xRadius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yRadius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }
}
