/*
 * In auto-play levels (when the exit bar's cs_ExitDoorBehaviour reports isAuto), shows the replay
 * confirmation on a right-click or while the exit door's window is active. Its two button handlers
 * either reload the current scene or return to cs_Gamecontroller.currentLevel, and both clear
 * introEnded first.
 */
using UnityEngine;

public class cs_ReplayOverlay : MonoBehaviour 
{
	public GameObject replayConfirm;
	GameObject exitItem;

	void Start ()
	{
		if(GameObject.Find("prefb_ExitBar") != null)
		{
			exitItem = GameObject.Find("prefb_ExitBar");
		}else
		{
			exitItem = null;
		}
	}


	void Update () 
	{
		if(exitItem != null && exitItem.GetComponent<cs_ExitDoorBehaviour>().isAuto)
		{
			if(Input.GetMouseButtonUp(1))
			{
				replayConfirm.SetActive(true);
				// Only the right-click path shows the cursor; the window path leaves it as it was.
				Screen.showCursor = true;
			}else if(exitItem.GetComponent<cs_ExitDoorBehaviour>().windowActive)
			{
				replayConfirm.SetActive(true);
			}
		}
	}
	
	
	
	public void RestartAutoplay()
	{
		cs_Gamecontroller.introEnded = false;
		Application.LoadLevel(Application.loadedLevel);
		Screen.showCursor = false;
	}
	
	public void BackToLevel()
	{
		cs_Gamecontroller.introEnded = false;
		Screen.showCursor = true;
		Application.LoadLevel(cs_Gamecontroller.currentLevel);
	}
}
