using UnityEngine;

public class cs_LaserEffect : MonoBehaviour {

    LineRenderer laserLine;



    // Use this for initialization
    void Start () {
        laserLine = GetComponent<LineRenderer>();

	}
	
	// Update is called once per frame
	void Update () {


        laserScaling();

    }


    void laserScaling()
    {
        // Sin makes the width swing between -0.1 and 0.1 with a period of about 1.26 seconds.
        laserLine.SetWidth(0.1f * Mathf.Sin(Time.fixedTime * 5), 0.1f * Mathf.Sin(Time.fixedTime * 5));
    }





}
