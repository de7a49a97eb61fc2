/*
 * Ping script to check if detector has detected the Light Orb.
 * Handles the size expansion and fadeout color.
 * last updated: 24/09/14
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// A ping that expands from nothing, slows its growth after 0.3 seconds, starts fading at 0.4
/// seconds and is destroyed at 0.8 seconds.
/// </summary>
public class cs_DetectorPing : MonoBehaviour 
{
	private Vector3 scale; //Current Ping size.
	private float expendSpeed = 0.0f; //Expanding rate.

	private bool fadeOut = false; //State of fadeOut.
	private float fadeValue= 0.0f; //Fadeout rates.
	private float fadeSpeed = 0.0f; //Overall Fading speeds.
	
	// Use this for initialization
	void Start () 
	{
		//Start de-scaled.
		transform.localScale = Vector3.zero;
		//Default speeds.
		expendSpeed = 3.0f;
		fadeSpeed = 2.0f;

		//FadeOut sequencing.
		StartCoroutine("Countdown");
		StartCoroutine("Fadeout");

		//Default color.
		fadeValue = GetComponent<SpriteRenderer>().renderer.material.color.a;
	}

	/// <summary>
	/// Called right after the ping is instantiated, before its Start runs, so fadeValue picks up
	/// this colour's alpha.
	/// </summary>
	public void SetColor(Color newColor)
	{
		GetComponent<SpriteRenderer>().renderer.material.color = newColor;
	}

	//Small break until ping will start fading off.
	IEnumerator Countdown()
	{
		yield return new WaitForSeconds(0.3f);

		expendSpeed *= 0.2f;//Minimize expanding speed.
		
		// Remove's half-second wait starts here, so destruction happens 0.8 seconds after Start.
		StartCoroutine("Remove");
		StopCoroutine ("Countdown");
	}

	IEnumerator Fadeout()
	{
		yield return new WaitForSeconds(0.4f);
		
		fadeOut = true;
		
		StopCoroutine ("Fadeout");
	}

	IEnumerator Remove()
	{//Once fadeout is complete, destroy ping.
		yield return new WaitForSeconds(0.5f);
		
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Constantly increase ping - since it fades out, it will expand out of control.
		scale = transform.localScale;
		// Only x and y grow, both taken from y, so the ping stays round in 2D.
		scale.x = scale.y = scale.y + (Time.deltaTime * expendSpeed);
		transform.localScale = scale;

		if (fadeOut)
		{//Lerp alpna value.
			fadeValue = Mathf.Lerp(GetComponent<SpriteRenderer>().renderer.material.color.a, 0.0f, Time.deltaTime * fadeSpeed);
			GetComponent<SpriteRenderer>().renderer.material.color = new Color(GetComponent<SpriteRenderer>().renderer.material.color.r, GetComponent<SpriteRenderer>().renderer.material.color.g, GetComponent<SpriteRenderer>().renderer.material.color.b, fadeValue);
		}
	}
}
