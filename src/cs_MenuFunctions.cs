/*
 * Backs the menu buttons. Start shows a custom cursor, zeroes levelProgression and, for menu-side
 * instances, starts music from the saved position. Confirm-style actions take two calls: cfmWindow
 * stores an action key and Clicked acts on it. The other public methods load scenes, resume from
 * pause, toggle fullscreen and play UI sounds. Static fields carry the music position and the
 * level choice across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class cs_MenuFunctions : MonoBehaviour 
{
	public AudioClip bgm;
	string type;
	/// <summary>
	/// Build index that GoToLevel loads; because it is static, it keeps its value through scene
	/// loads and can be set from any scene.
	/// </summary>
	public static int toGoLevel;
	public static int levelProgression;

	/// <summary>
	/// Set by the Progress action right after every PlayerPrefs key is deleted; nothing in this
	/// class sets it back to false.
	/// </summary>
	public static bool resetProgress;

	GameObject tooltip;
	public Texture2D cursorText;

	bool hiddenPause;
    public AudioClip mouseOverSFX;
    public AudioClip clickedSFX;
    public bool mainMenuRelated;

    /// <summary>
    /// Music position in seconds, static so it outlives LoadLevel: SaveBGMTime fills it, PlayBGM
    /// hands it to the audio manager, and resetBGM and cs_StatusScript.backToMainMenu zero it.
    /// </summary>
    public static float bgmTime; 

	static Dictionary<string, int> dc;

	#region "On Awake & Start"
	void Start()
	{
		Screen.showCursor = true;

		Cursor.SetCursor(cursorText, Vector2.zero, CursorMode.Auto);

		//"Reset" Cheeselevel count.
		levelProgression = 0;

		PlayBGM();

		tooltip = GameObject.Find("Tooltip");
	}
	#endregion

	#region "On Update"
	void Update()
	{
	}
	#endregion


	#region "Public Functions"
	void PlayBGM()
	{
		// Only instances with mainMenuRelated set make the PlayMusic call; the others do nothing
		// here.
		if(mainMenuRelated == true)
		{
			cs_AudioManager.Instance.PlayMusic(bgm, cs_AudioManager.BGMVol, bgmTime);
		}
	}

	public void SaveBGMTime()
	{
		// GameObject.Find only returns active objects, so an active object named "Audio: BGM" with
		// an AudioSource must exist, or this line throws a NullReferenceException.
		bgmTime = GameObject.Find("Audio: BGM").GetComponent<AudioSource>().time;
	}

	public void resetBGM()
	{
		bgmTime = 0f;
	}

	/// <summary>
	/// Stores the action key that the next Clicked call switches on; a key that matches no case
	/// makes Clicked do nothing.
	/// </summary>
	public void cfmWindow(string currType)
	{
		type = currType;
	}

	public void Clicked()
	{
		switch (type)
		{
		case"LevelSel":
			Time.timeScale = 1;
			Application.LoadLevel("sn_LevelSel");
			break;
		case "Options":
			// Restores the default volumes: master 1.0, music 0.4, effects 0.3. The manager gets
			// the new music volume at once, and the three sliders are re-read so the UI shows the
			// defaults.
			AudioListener.volume = 1.0f;
			
			cs_AudioManager.BGMVol = 0.4f;
			cs_AudioManager.SFXVol = 0.3f;
			cs_AudioManager.Instance.updateSound(cs_AudioManager.BGMVol);
			
			GameObject.Find("BGM slider").GetComponent<cs_Slider>().setSliders();
			GameObject.Find("Master slider").GetComponent<cs_Slider>().setSliders();
			GameObject.Find("SFX slider").GetComponent<cs_Slider>().setSliders();
			break;
		case "Progress":
			// DeleteAll wipes every PlayerPrefs key, not only progress.
			PlayerPrefs.DeleteAll();
			resetProgress = true;
			break;

		case "Quit":
			Application.Quit();
			break;
		case "BackMain":
			Time.timeScale = 1;
			Application.LoadLevel(2);
			break;
		// The static flags on cs_Gamecontroller and cs_Event1Trigger survive LoadLevel, so they
		// are set to start-of-level values before the reload. GoToLevel and
		// cs_StatusScript.resetStats set the same six values.
		case "RestartLevel":
			{
				// Reset all other state related variables.
				cs_Gamecontroller.introEnded = false;
				cs_Gamecontroller.introAnimationEnded = false;
				cs_Gamecontroller.dialogue = true;
				cs_Gamecontroller.deathCount = 0;
				cs_Gamecontroller.exitBool = true;
				cs_Event1Trigger.firstDialogue= false;
				
				Application.LoadLevel(Application.loadedLevel);
				return;
			}
	    }
	}

	public void GoToLevel()
	{
		// Reset other state related variables.
		cs_Gamecontroller.introEnded = false;
		cs_Gamecontroller.dialogue = true;
		cs_Event1Trigger.firstDialogue= false;
		cs_Gamecontroller.deathCount = 0;
		cs_Gamecontroller.introAnimationEnded = false;
		cs_Gamecontroller.exitBool = true;

		Application.LoadLevel(toGoLevel);
	}

	public void toCredits()
	{
		Application.LoadLevel("Credits");
	}

	/// <summary>
	/// Leaves pause: it hides the Pause Panel, flags the controller's hiddenPause, hides the cursor
	/// and restarts time. The music volume passed is double BGMVol, so with the 0.4 default the
	/// manager gets 0.8.
	/// </summary>
	public void ResumeLevel()
	{
		//game and window reset
		GameObject.Find("Pause Panel").SetActive(false);
		GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().hiddenPause = true;
		Screen.showCursor = false;
		Time.timeScale = 1;
		cs_AudioManager.Instance.updateSound(cs_AudioManager.BGMVol * 2);
	}

	public void toggleFull()
	{
		Screen.fullScreen =!Screen.fullScreen;
	}

    public void mouseoverSound()
    {
    	// SFXVol is read on every call, so a slider change applies from the next sound.
    	cs_AudioManager.Instance.Play(mouseOverSFX, cs_AudioManager.SFXVol);
    }
    
    public void clickedSound()
    {
    	cs_AudioManager.Instance.Play(clickedSFX, cs_AudioManager.SFXVol);
    }
    public void levelSelectLoad()
    {
    	Application.LoadLevel("sn_LevelSel");
    }

    #endregion
}
