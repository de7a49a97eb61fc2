/*
 * Each frame reads the hits from the child cs_FOV2DEyes, chooses chase, alert or patrol, and moves
 * a looping waypoint index forward. An RBExplosionRadius trigger sets isStunned, and Update then
 * runs the stun coroutine. Speed is kept in currCatSpeed, which Update resets to 2.5 whenever the
 * intro is over, no dialogue is open and the cat is not stunned. So the chase adds 0.01 only on
 * top of that, moving at 2.51. Before the intro ends, currCatSpeed starts at 0, so the cat does
 * not move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cat enemy: patrols its waypoints, chases a visible player in the Idle state, enables its
/// shooter for any other player state, and freezes for stuntTime after an explosion.
/// </summary>
public class cs_catBasic : MonoBehaviour
{
    public GameObject targetObj;
    public Transform[] waypoints;
    public bool isStunned; 
    public float maxCatSpeed = 20f;
    public float minDistance = 5f;
    public float stuntTime = 7f;
    public Animator catAnimateControl;
    /// <summary>
    /// Static, so it is shared by all cats and written by whichever cat patrols last.
    /// </summary>
    public static bool isFacingLeft;
    public ParticleSystem partCollision;
    public ParticleSystem dizzyCollision; 


    cs_FOV2DEyes eyes;
    cs_FOV2DVisionCone visionCone;

    Transform currentWaypoint;
    int currentIndex;
    float currCatSpeed;

    public AudioClip dizzySfx;

    void Start()
    {
        catAnimateControl = GetComponent<Animator>();
        // waypoints must hold at least one Transform, or this index throws.
        currentWaypoint = waypoints[0];
        currentIndex = 0;
        eyes = GetComponentInChildren<cs_FOV2DEyes>();
        visionCone = GetComponentInChildren<cs_FOV2DVisionCone>();
    }

    void Update()
    {
        if (isStunned == true) {
            // Update starts stun on every frame while isStunned stays true.
            StartCoroutine("stun");
        }

        if (cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue && !isStunned)
        {
            currCatSpeed = 2.5f;
        }



        // Past maxCatSpeed, the speed drops to 10, not to maxCatSpeed.
        if (currCatSpeed > maxCatSpeed)
        {
            currCatSpeed = 10f;
        }

        bool canSeePlayer = false;
        // A hit on any PlayerFOV-tagged transform counts as seeing the player.
        foreach(RaycastHit hit in eyes.hits)
        {
            if (hit.transform && hit.transform.tag == "PlayerFOV")
            {
                canSeePlayer = true;
                catAnimateControl.SetBool("isPlayerSleeping", true);
            }
        }

        if (canSeePlayer && targetObj.GetComponent<cs_Player>().state == cs_Player.State.Idle)
        {
            currCatSpeed += 0.01f;
            visionCone.status = cs_FOV2DVisionCone.Status.Suspect;
            // Chase moves straight toward the target, ignoring waypoints.
            transform.position = Vector2.MoveTowards(transform.position, targetObj.transform.position, currCatSpeed * Time.deltaTime);
            gameObject.GetComponentInChildren<cs_TriShooter>().enabled = false;
            catAnimateControl.SetBool("isPlayerSleeping", true);
        }
        else if (canSeePlayer && targetObj.GetComponent<cs_Player>().state != cs_Player.State.Idle && isStunned == false)
        {
            // The alert branch does not move the cat; only the shooter fires.
            currCatSpeed = 2.5f;
            visionCone.status = cs_FOV2DVisionCone.Status.Alert;
            gameObject.GetComponentInChildren<cs_TriShooter>().enabled = true;
        }
        else
        {
            gameObject.GetComponentInChildren<cs_TriShooter>().enabled = false;
            visionCone.status = cs_FOV2DVisionCone.Status.Idle;
            patrolPoint();
            catAnimateControl.SetBool("isPlayerSleeping", false);
        }


        //switch between waypoints
        if(Vector3.Distance(currentWaypoint.transform.position,transform.position) < minDistance)
        {
            currentIndex += 1;
            if(currentIndex > waypoints.Length - 1)
            {
                // Wraps around: with 3 waypoints, index 3 goes back to 0.
                currentIndex = 0;
            }
            currentWaypoint = waypoints[currentIndex];
        }
    }

    void patrolPoint()
    {
        Vector3 vectorToPoint = currentWaypoint.transform.position - transform.position;

        // When x is exactly 0, isFacingLeft keeps its previous value.
        if(vectorToPoint.x < 0)
        {
            isFacingLeft = true;
        }
        if (vectorToPoint.x > 0){
            isFacingLeft = false;
        }


        // Moves currCatSpeed units per second toward the waypoint, about 0.042 per frame at 2.5
        // and 60 fps.
        Vector3 normVectorToPoint = vectorToPoint.normalized * currCatSpeed * Time.deltaTime;
        
        transform.position += normVectorToPoint;
    }


    void rotateVision()
    {
        Vector3 rot = transform.localEulerAngles;
        rot.z = Mathf.Clamp(rot.z + Time.deltaTime * 50, 90, 270);
        if (rot.z <= -90) { rot.z = 90; }
        if (rot.z >= 90) { rot.z = -90; }
        transform.localEulerAngles = rot;
    }
    /// <summary>
    /// Clamps z to min..max around clampAroundAngle. With limits -45..45 around 0, z=300 becomes
    /// 120, then -60, is clamped to -45, and ends as 315.
    /// </summary>
    private void ClampRotation(float minAngle, float maxAngle, float clampAroundAngle = 0)
    {
        clampAroundAngle += 180;

        float angle = transform.rotation.eulerAngles.z - clampAroundAngle;
        angle = WrapAngle(angle);
        angle -= 180;
        angle = Mathf.Clamp(angle, minAngle, maxAngle);
        angle += 180;

        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,
                                              transform.rotation.eulerAngles.y,
                                              angle + clampAroundAngle);
    }

    /// <summary>
    /// Returns a value in [0, 360), for example -30 becomes 330.
    /// </summary>
    float WrapAngle(float angle)
    {
        while (angle < 0f)
            angle += 360f;
        return Mathf.Repeat(angle, 360f);
    }



    private void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if(colliderVar.gameObject.tag == "Player")
        {
            colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            // The collision particles are spawned at the player's position with no rotation.
            Instantiate(partCollision, colliderVar.gameObject.transform.position, Quaternion.identity);
        }
        if (colliderVar.gameObject.tag == "RBExplosionRadius")
        {
            isStunned = true;
            // Plays dizzySfx at SFXVol through the cs_AudioManager singleton.
            cs_Singleton<cs_AudioManager>.Instance.Play(dizzySfx, cs_AudioManager.SFXVol);

        }
    }

    IEnumerator stun()
    {
        // The short wait delays the dizzy particles by one tick of at least 0.01 s.
        yield return new WaitForSeconds(0.01f);
        dizzyCollision.GetComponent<ParticleSystem>().gameObject.SetActive(true);
        currCatSpeed = 0;
        yield return new WaitForSeconds(stuntTime);
        // After stuntTime seconds, speed and the flag are restored and the dizzy particles are
        // hidden.
        currCatSpeed = 2.5f;
        isStunned = false;
        dizzyCollision.GetComponent<ParticleSystem>().gameObject.SetActive(false);
        StopCoroutine("stun");
    }




}
