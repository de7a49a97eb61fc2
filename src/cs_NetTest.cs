/*
 * A net that drifts back to its starting point while the player is not touching it, and flings the
 * player sideways once they rest against it. Start records the rest point and the Player-tagged
 * object's cs_Player component. The collision callbacks set collided and the object to push.
 */
using UnityEngine;

public class cs_NetTest : MonoBehaviour {
    GameObject collidedObject;
    Vector3 storedMidLocation;
    float speed = 5f;
    bool collided;
    cs_Player playerScript;
    bool bOnce = true;

    void Start()
    {
        storedMidLocation = transform.position;
        GameObject goMC = GameObject.FindWithTag("Player");
        playerScript = (cs_Player)goMC.GetComponent("cs_Player");
    }

    void Update()
    {
        // Scaled by frame time, so the net returns at the same speed at any frame rate.
        float step = speed * Time.deltaTime;

        if (collided == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, storedMidLocation, step);

            // MoveTowards lands exactly on its target, so this equality is reached, and the
            // collider turns solid only at the rest point.
            if (transform.position == storedMidLocation)
                GetComponent<Collider2D>().isTrigger = false;
            // Clearing runs on every frame without contact, so each new contact can fire one
            // impulse.
            bOnce = true;
        }
        else if (playerScript.state == cs_Player.State.Idle && bOnce == true)
        {
            bOnce = false;
            // The impulse grows with how far the net is pulled from rest. For example, 0.3 units
            // gives 3000 along +x, applied once when the player's state is Idle.
            float catDistance = Vector3.Distance(transform.position, storedMidLocation);
            collidedObject.GetComponent<Rigidbody2D>().AddForce(new Vector3((catDistance * 10000f), 0, 0), ForceMode2D.Impulse);
        }


    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collided = true;
            collidedObject = collision.gameObject;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collided = false;
            // On leaving contact the net becomes a trigger, so it does not block anything while it
            // returns.
            GetComponent<Collider2D>().isTrigger = true;
        }
    }

}
