/*
 * Toggles its box collider every 2 seconds. While another collider stays in the trigger, it pushes
 * that object straight away from the blower at moveSpeed units per second.
 */
using UnityEngine;
using System.Collections;

public class cs_WindBlower : MonoBehaviour {

    public float moveSpeed = 5f;

    void Start()
    {
        StartCoroutine("SwitchFlip");
    }

    IEnumerator SwitchFlip()
    {
        yield return new WaitForSeconds(2);
        GetComponent<BoxCollider2D>().enabled = !GetComponent<BoxCollider2D>().enabled;
        // Restarting itself makes the toggle repeat for as long as the object lives.
        StartCoroutine("SwitchFlip");
    }

    void OnTriggerStay2D(Collider2D colliderVar)
    {
        Vector3 targetPos = transform.position;
        Vector3 playerPos = colliderVar.transform.position;
        Vector3 target = playerPos - targetPos;
        target.Normalize();
        // This moves the transform directly, bypassing any rigidbody forces.
        colliderVar.transform.position += target * moveSpeed * Time.deltaTime;
    }
}
