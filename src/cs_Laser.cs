/*
 * Each frame this casts a 2D ray along the object's negative x axis and fits point 1 of the
 * LineRenderer to it, so the beam stops at the first hit collider or runs the full laserLength. A
 * Player it touches is set to Die and a Missile it touches is destroyed, and in both cases
 * goMissileExplosion is spawned at that object.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class cs_Laser : MonoBehaviour {

    private LineRenderer laserLine;
    public float laserLength = 33f;
    public LayerMask maskLayer;
    public GameObject goMissileExplosion;



    void Start()
    {
        laserLine = GetComponent<LineRenderer>();
    }

    void Update()
    {
        // Only colliders on the layers in maskLayer are hit.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.right, laserLength, maskLayer); 

        // dist is only used in the hit branch, where hit.point is a real contact.
        float dist = Vector2.Distance(transform.position, hit.point);

        if (hit.collider)
        {
            // Point 1 goes at -dist on x to match the -transform.right cast, so a hit 4 units away
            // gives (-4, 0, 0).
            laserLine.SetPosition(1, new Vector3(-dist, 0, 0));
        }
        else
        {
            laserLine.SetPosition(1, new Vector3(-laserLength, 0, 0));
        }


        if (hit.collider != null && hit.collider.tag == "Player")
        {
            hit.collider.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);
        }

        if (hit.collider != null && hit.collider.tag == "Missile"){

            Destroy(hit.collider.gameObject);
            Instantiate(goMissileExplosion, hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation);

        }

    }
}
