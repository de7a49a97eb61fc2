/*
 * A component whose Start and Update both do nothing.
 */
using UnityEngine;

public class cs_UIWhiteScreen : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {


    }
}
