using UnityEngine;
using System.Collections;

/// <summary>
/// A white flash that fades in toward 0.9 alpha for half a second, fades out for another half
/// second, then destroys itself.
/// </summary>
public class cs_WhiteBlink : MonoBehaviour 
{
	//Shared Variables
	private float speed;
	private float fadeValue;
	private bool fadeOff = false;
	
	// Use this for initialization
	void Start () 
	{
		//Default Fade Speed.
		speed = 10;
		//Default Color of Light orb and Dark orb..
		this.GetComponent<SpriteRenderer>().color = new Color (this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 0.0f);
		
		StartCoroutine("OffBlinking");
		
	}
	IEnumerator OffBlinking()
	{
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine("FadeOutDestroy");
		StopCoroutine ("OffBlinking");
	}
	IEnumerator FadeOutDestroy()
	{
		fadeOff = true;
		yield return new WaitForSeconds(0.5f);
		Destroy (this.gameObject);
		StopCoroutine ("FadeOutDestroy");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		//Lerp the alpha value between 0.0f and 0.9f.
		
		if(fadeOff == false)
		{
			// Each frame moves alpha a fraction deltaTime * 10 of the way to the target, e.g. at
			// 60 fps about 17% of the remaining gap.
			fadeValue = Mathf.Lerp(this.GetComponent<SpriteRenderer>().color.a, 0.9f, Time.deltaTime * speed);
			this.GetComponent<SpriteRenderer>().color = new Color (this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, fadeValue);
		}
		else
		{
			fadeValue = Mathf.Lerp(this.GetComponent<SpriteRenderer>().color.a, 0f, Time.deltaTime * speed);
			this.GetComponent<SpriteRenderer>().color = new Color (this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, fadeValue);
		}
	}
}
