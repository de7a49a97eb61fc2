/*
 * Hides the cursor and, six seconds after the scene starts, loads the TeamSplash scene.
 */
using UnityEngine;
using System.Collections;

public class MIREREL : MonoBehaviour 
{

	void Start () 
	{
		Screen.showCursor = false;
		StartCoroutine("CountDown");
	}
	
	IEnumerator CountDown()
	{
		yield return new WaitForSeconds(6);
		Application.LoadLevel("TeamSplash");
		StopCoroutine("CountDown");
	}

}
