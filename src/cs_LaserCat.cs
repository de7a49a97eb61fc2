/*
 * Drives a cat Animator next to a laser turret. It sets playerIsKilled once prefb_Player is in
 * Die. While the turret component under its parent reports lock-on in TrackMode, it sets
 * detectedCheese and turns the sprite scale and the shared laser start direction toward the
 * LightOrb's x side.
 */
using UnityEngine;

public class cs_LaserCat : MonoBehaviour {

    public Animator laserCatAnimator;
    GameObject playerTarget;
    cs_Player playerScript;

    /// <summary>
    /// Keeps the last side faced, so scale and direction are written only when the orb crosses to
    /// the other side.
    /// </summary>
    bool facingRight = true;
    // Use this for initialization
    void Start () {
        laserCatAnimator = gameObject.GetComponent<Animator>();
        playerTarget = GameObject.Find("prefb_Player");
    }
    
    // Update is called once per frame
    void Update () {
        // This copy is written back only inside the lock-on branch, so the scale stays put at
        // other times.
        Vector3 currScale = transform.localScale;

        if (playerTarget.GetComponent<cs_Player>().state == cs_Player.State.Die)
        {
            // Nothing here clears playerIsKilled, so it stays set for the rest of this object's
            // life.
            laserCatAnimator.SetBool("playerIsKilled",true);
        }


        GameObject laserTurret = transform.parent.gameObject;

        cs_LaserTurretV3 laserTurretCmp = laserTurret.GetComponentInChildren<cs_LaserTurretV3>();
        if (cs_LaserTurretV3.isLockOn && laserTurretCmp.LTurretState == cs_LaserTurretV3.LaserTurretState.TrackMode)
        {
            laserCatAnimator.SetBool("detectedCheese",true);

            if (GameObject.FindGameObjectWithTag("LightOrb") != null)
            {
                GameObject lightOrb = GameObject.FindGameObjectWithTag("LightOrb");

                float xAxis = lightOrb.transform.position.x - transform.position.x;

                // If xAxis is exactly 0, facing is left as it was.
                if (xAxis < 0 && facingRight) {
                    currScale.x = -1f;
                    cs_LaserTurretV3.currentLaserStartDir.x = -1f;
                    facingRight = false;
                }

                else if (xAxis > 0 && !facingRight)
                {
                    cs_LaserTurretV3.currentLaserStartDir.x = 1f;
                    currScale.x = 1f;
                    facingRight = true;
                }
            }
            transform.localScale = currScale;
        }

        // The static flag alone clears detectedCheese, so lock-on outside TrackMode leaves it at
        // its last value.
        if (!cs_LaserTurretV3.isLockOn) { laserCatAnimator.SetBool("detectedCheese", false); }
    }
}
