using UnityEngine;

public class cs_PawPrint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Mirrors the print on x each time a Cat-tagged collider leaves it.
    /// </summary>
    void OnTriggerExit2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Cat")
        {
            Vector3 pawLocalScale = transform.localScale;
            pawLocalScale.x *= -1.0f;
            transform.localScale = pawLocalScale;
        }
    }
}
