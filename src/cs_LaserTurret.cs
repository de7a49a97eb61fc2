/*
 * Turns a turret according to LTurretState: SpinMode rotates it, and TrackMode eases it toward the
 * LightOrb found at Start or, when the orb is out of range and isGuard is set, toward guardPos.
 * IdleMode does nothing. TrackMode also redraws a circle of radius rangeDistance into the
 * LineRenderer, which is visible only while the right mouse button is held.
 */
using UnityEngine;

public class cs_LaserTurret : MonoBehaviour {



    public GameObject turretBarrel;

    public Transform orbTarget;

    public enum LaserTurretState
    {
        IdleMode,
        SpinMode,
        TrackMode
    };

    /// <summary>
    /// Set true whenever the orb exists and set false only when it is out of range.
    /// </summary>
    public bool isLockOn = false;
    public bool isGuard = false;

    public LaserTurretState LTurretState;

    public float turretSpeed = 20f;

    public Vector3 guardPos = new Vector3(0, 0, 70);
    public float rangeDistance = 10f;
    /// <summary>
    /// Used only for the swing back to guardPos.
    /// </summary>
    private float trackingSpeed = 60f;


    public int segments;
    public float xRadius;
    public float yRadius;
    LineRenderer line;


    void Start()
    {
        orbTarget = GameObject.FindWithTag("LightOrb").transform;
        // Using range for both radii makes the drawn circle match the lock-on distance.
        xRadius = yRadius = rangeDistance;
        segments = 36;
        line = gameObject.GetComponent<LineRenderer>();
        // Using segments + 1 vertices repeats the first point at the end and closes the loop.
        line.SetVertexCount(segments + 1);
        line.SetWidth(0.25f, 0.25f);
        // Local space makes the circle move and turn with the turret.
        line.useWorldSpace = false;

        line.enabled = false;
    }

    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;
        // With 36 segments each step adds 10 degrees, so point 36 sits at 380, the same spot as
        // point 0 at 20.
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
        switch (LTurretState)
        {
            case LaserTurretState.SpinMode:
                spinTurret();
                break;
            case LaserTurretState.TrackMode:
                trackOrb();
                break;
        }


        if (Input.GetMouseButtonDown(1)) { line.enabled = true; }

        if (Input.GetMouseButtonUp(1))
        {
            line.enabled = false;
        }



    }


    // =============================== //


    void spinTurret()
    {
        // turretSpeed is in degrees per second here; at 20 a full turn takes 18 s.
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
                // Turns the turret's -x side toward the orb, the same side cs_Laser fires along.
                Quaternion targetRot = Quaternion.FromToRotation(-Vector2.right, targetDir);
                // Quaternion.Lerp clamps t to 1. At 60 fps and speed 20, t is about 0.33, so each
                // frame covers a third of the remaining angle.
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * turretSpeed);
            }
            else
            {
                isLockOn = false;
                if (isGuard)
                {
                    // With the default guardPos this is 70 degrees about z.
                    Quaternion lookRot = Quaternion.Euler(guardPos);
                    transform.rotation = Quaternion.Lerp(transform.rotation, lookRot, Time.deltaTime * trackingSpeed);
                }
            }
        }
    }
}
