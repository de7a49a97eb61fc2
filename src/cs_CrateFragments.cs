/*
 * Pushes one crate fragment away from its parent's position when it spawns, then removes it after
 * a random whole-second delay. The push uses the static falloff helper, so fragments nearer the
 * parent's centre fly harder.
 */
using UnityEngine;
using System.Collections;

public class cs_CrateFragments : MonoBehaviour
{

    public GameObject explosionForce;

    int rangeR;
    public float fPower = 7f, fRadius = 3f;

    // Use this for initialization
    void Start()
    {
        // The integer overload excludes the upper bound, so this gives 2 or 3 seconds.
        rangeR = UnityEngine.Random.Range(2, 4);
        StartCoroutine("cBreak");
        // With the default fPower of 7 the base force is 700; this object must have a parent,
        // whose position is the blast centre.
        AddExplosionForce(GetComponent<Rigidbody2D>(), fPower * 100, transform.parent.position, fRadius);
    }

    IEnumerator cBreak()
    {
        yield return new WaitForSeconds(rangeR);
        explosionForce.GetComponent<BoxCollider2D>().enabled = false;
        Destroy(gameObject);
        if (rangeR == 4)
        {
            Destroy(gameObject.transform.parent);
        }

        StopCoroutine("cBreak");
    }

    /// <summary>
    /// The force falls off linearly from full at the centre to none at expRadius. For example,
    /// distance 1.5 with radius 3 gives calc 0.5, so a 700 force becomes 350 along dir. Bodies at
    /// or beyond the radius get zero, and a body exactly at the centre gets none because its
    /// direction normalises to zero.
    /// </summary>
    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
    {
        var dir = (body.transform.position - expPosition);
        float calc = 1 - (dir.magnitude / expRadius);
        if (calc <= 0)
            calc = 0;

        body.AddForce(dir.normalized * expForce * calc);
    }
}
