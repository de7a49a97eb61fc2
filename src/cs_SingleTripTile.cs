/*
 * Once a player walks off this tile, it is replaced by a wall named Wall, so the tile can be
 * crossed only once.
 */
using UnityEngine;

public class cs_SingleTripTile : MonoBehaviour
{
    public GameObject wall;

    void OnTriggerExit2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player")
        {
            GameObject go = Instantiate(wall, transform.position, Quaternion.identity) as GameObject;
            go.name = "Wall";
            Destroy(this.gameObject);
        }
    }
}
