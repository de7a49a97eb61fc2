/*
 * Fills the level intro panel with "Level" and the scene index minus 2 (scene 3 shows "Level 1"),
 * plus the goal time from the reader. The intro's Text-Panel stays hidden until the intro
 * animation ends, provided the intro has not ended and no dialogue is running. When the intro has
 * ended and the game is not paused, the HUD is shown and this object deactivates. With
 * Prefb_AutoOverlay present, setup is skipped and textWake stays null.
 */
using UnityEngine;
using UnityEngine.UI;

public class cs_Sleep : MonoBehaviour 
{
	GameObject textWake;
	Text displayText;
	Text timeText;
	public GameObject hud;
	
	void Start () 
	{
		if(GameObject.Find("Prefb_AutoOverlay") == null)
		{
		string timeToDisplay = cs_XMLReader.Instance.GetTime(Application.loadedLevelName);
		displayText = GameObject.Find("Level-Text").GetComponent<Text>();
		displayText.text = "Level " +(Application.loadedLevel-2);
		timeText = GameObject.Find("Time-Text").GetComponent<Text>();
		timeText.text = "Goal: " +timeToDisplay +" seconds";
		
		textWake = GameObject.Find("Text-Panel");
		textWake.SetActive(false);
		}
	}
	
	void Update()
	{	
		if(!cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue && cs_Gamecontroller.introAnimationEnded && textWake!= null)
		{
			textWake.SetActive(true);
		}	
		
		if(cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue && cs_Gamecontroller.introAnimationEnded &&  Time.timeScale != 0)
		{		
			hud.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
