/*
 * Blinks its GUIText for 4 s, then starts eventText's auto-typing and raises the text's alpha
 * toward 1. After 1.5 s it fades out both texts, and 1 s later it calls the parent's
 * cs_Event1Trigger.StartEvent and destroys both objects. Update picks one of three alpha modes
 * from the blinking and fadeOff flags, which the coroutines set in sequence.
 */
using System.Collections;
using UnityEngine;

public class cs_WarningText : MonoBehaviour
{
	public float speed;
	float fadeValue;
	bool blinking;
	bool fadeOff;
	public GUIText eventText;

	// Use this for initialization
	void Start () 
	{
		speed = 3f;
		// Starts fully transparent, so the text fades in with the first blink.
		guiText.material.color = new Color (guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, 0f);
		blinking = true;
		StartCoroutine("OffBlinking");
	}
	
	
	private IEnumerator OffBlinking()
	{
		yield return new WaitForSeconds(4f);
		eventText.GetComponent<cs_AutoType>().callAutoType();
		blinking = false;
		StartCoroutine("FadeAndDestroy");
		StopCoroutine("OffBlinking");
	}
	


	private IEnumerator FadeAndDestroy()
	{
		yield return new WaitForSeconds(1.5f);
		fadeOff = true;
		yield return new WaitForSeconds(1f);


		// The parent object must carry cs_Event1Trigger.
		transform.parent.GetComponent<cs_Event1Trigger>().StartEvent();


		Destroy(this.gameObject);
		Destroy(eventText.gameObject);
		StopCoroutine("FadeAndDestroy");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(blinking && !fadeOff)
		{
			// The sine is mapped from -1..1 to 0..1; at speed 3, one blink lasts 2π/3, about 2.1
			// s.
			fadeValue = (Mathf.Sin(Time.time*speed) + 1)/2;
			guiText.material.color = 
				new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, fadeValue);
		}else if(!fadeOff)
		{
			// Moves a fraction of the remaining gap toward full opacity each frame.
			fadeValue = Mathf.Lerp(guiText.material.color.a, 1, Time.deltaTime * speed);
			guiText.material.color = 
				new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, fadeValue);	
		}else
		{
			fadeValue = Mathf.Lerp(guiText.material.color.a, 0, Time.deltaTime * speed);
			guiText.material.color = 
				new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, fadeValue);
			// eventText takes this text's RGB values and the same fading alpha.
			eventText.guiText.material.color = 
				new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, fadeValue);
		}
		
	}

}
