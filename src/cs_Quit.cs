/*
 * Quits the application whenever OnPress is invoked on this component.
 */
using UnityEngine;

public class cs_Quit : MonoBehaviour 
{
	void OnPress() 
	{
		Application.Quit();
	}
}
