using UnityEngine;
using System.Collections;

/// <summary>
/// Removes its object 5 seconds after start.
/// </summary>
public class cs_CratePare : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine("DeathTimer");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DeathTimer()
    {
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }


}
