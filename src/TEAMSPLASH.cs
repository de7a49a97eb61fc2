/*
 * Shows a splash scene that loads sn_MainMenu after about five and a half seconds. Any key or
 * mouse event loads it sooner, once the first half second has passed.
 */
using UnityEngine;
using System.Collections;

public class TEAMSPLASH : MonoBehaviour {

	private bool IsSkippable;
	// Use this for initialization
	void Start () 
	{
		Screen.showCursor = false;
		IsSkippable = false;
		StartCoroutine("CountDownSkippable");
	}
	IEnumerator CountDownSkippable()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("CountDownToMenu");
		
		IsSkippable = true;
		StopCoroutine("CountDown");
	}
	IEnumerator CountDownToMenu()
	{
		yield return new WaitForSeconds(5);
		Application.LoadLevel("sn_MainMenu");
		StopCoroutine("CountDownToMenu");
	}
	void OnGUI()
	{
		Event mouseOrKey = Event.current;
		if(mouseOrKey.isKey || mouseOrKey.isMouse)
		{
			// Stays false for the first half second after Start, so input in that window is
			// ignored.
			if(IsSkippable)
			{
				Application.LoadLevel("sn_MainMenu");
			}
		}
	}
}
