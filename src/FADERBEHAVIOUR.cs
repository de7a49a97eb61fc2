/*
 * Fades this renderer's material out and back in. Start forces full opacity, and Update lowers
 * alpha by 0.01 per frame while faderCalled is set. Once alpha reaches zero, Delay waits one
 * second and sets fadeIn, so Update raises alpha instead.
 */
using UnityEngine;
using System.Collections;

public class FADERBEHAVIOUR : MonoBehaviour {

	public bool faderCalled = true;
	bool fadeIn;
	bool fadeOut = true;
	
	void Start () 
	{
		Color newAlpha = renderer.material.color;
		newAlpha.a = 1;
		renderer.material.color = newAlpha;
	}
	
	void Update () 
	{
		if(faderCalled)
		{
			Color newAlpha = renderer.material.color;
			
			
			if(newAlpha.a <= 0)
			{
				StartCoroutine("Delay");
			}
			
			if(fadeOut)
			{
				if(fadeIn)
				{
					newAlpha.a += 0.01f;
				}
				else if(newAlpha.a > 0)
				{
					newAlpha.a -= 0.01f;
				}		
			}
			renderer.material.color = newAlpha;
		}
	}
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(1);
		
		fadeIn = true;
		StopCoroutine("Delay");
	}
	
}
