using UnityEngine;

/// <summary>
/// The level's controller. Holds the flags the level's scripts share, starts the level (music,
/// checkpoint), switches the intro's detectors on once the dialogue is over, pauses on Escape and
/// saves the stage's cheeses, time rating and score.
/// </summary>
public class cs_Gamecontroller : MonoBehaviour
{
	public static bool introEnded;
	public static bool introAnimationEnded;
	public static bool dialogue = true;
	public static bool checkPoint;
	public static bool exitBool;
	public static Vector3 char1Pos;
	public static int deathCount;
	public static int currentLevel;

	// True while the game runs unpaused.
	public bool hiddenPause;
	public bool[] saveCheese = new bool[3];
	public AudioClip BGM;

	GameObject pausePanel;
	bool detectorsStarted;

	void Start()
	{
		// A level entered anew (exitBool set by every way in but a death's reload) starts at its own start.
		if (exitBool)
			checkPoint = false;
		exitBool = false;
		hiddenPause = true;
		// A restart from the pause and the replay box's buttons load the level with time still stopped.
		Time.timeScale = 1;
		// The music resumes where a death left it; an exit resets it to zero.
		cs_AudioManager.Instance.PlayMusic(BGM, cs_AudioManager.BGMVol, cs_MenuFunctions.bgmTime);

		if (checkPoint)
		{
			GameObject.FindWithTag("Player").GetComponent<cs_Player>().respawnPosition(char1Pos);
		}

		pausePanel = GameObject.Find("Pause Panel");
		pausePanel.SetActive(false);
	}

	void Update()
	{
		// Once the dialogue is over and the intro animation has ended, the intro switches the
		// detectors on, one time only.
		if (!dialogue && introAnimationEnded && !detectorsStarted)
		{
			detectorsStarted = true;
			GameObject.Find("prefb_LevelIntro").GetComponent<cs_LevelIntro>().activateState();
		}

		// cs_MenuFunctions.ResumeLevel undoes the pause.
		if (Input.GetKeyDown(KeyCode.Escape) && hiddenPause && !exitBool)
		{
			pausePanel.SetActive(true);
			hiddenPause = false;
			Time.timeScale = 0;
			Screen.showCursor = true;
		}
	}

	public void setRespawnPosition(Vector3 pos)
	{
		char1Pos = pos;
	}

	public void CollectCheese(int cheese)
	{
		saveCheese[cheese] = true;
	}

	public void SaveBGMTime()
	{
		cs_MenuFunctions.bgmTime = GameObject.Find("Audio: BGM").GetComponent<AudioSource>().time;
	}

	public void ResetBGMTime()
	{
		cs_MenuFunctions.bgmTime = 0f;
	}

	/// <summary>
	/// Saves each cheese found in this run that the stage had not saved yet, and adds it to the total.
	/// </summary>
	public void UpdateCheese()
	{
		string stage = Application.loadedLevelName;
		for (int i = 0; i < saveCheese.Length; i++)
		{
			if (saveCheese[i] && cs_ArrayPrefs.LoadInfoCollected(stage + "Cheese" + i) != 1)
			{
				cs_ArrayPrefs.SaveInfoCollected(stage + "Cheese" + i, 1);
				cs_ArrayPrefs.SaveInfoCollected("totalCheese", cs_ArrayPrefs.LoadInfoCollected("totalCheese") + 1);
			}
		}
	}

	/// <summary>
	/// Keeps the best time rating (0 none, 1 time bonus, 2 perfect) and the best score, counted as
	/// the results screen does: 25 for the time bonus and 25 per cheese found.
	/// </summary>
	public void UpdateTime(int rating)
	{
		string stage = Application.loadedLevelName;
		if (rating > cs_ArrayPrefs.LoadInfoCollected(stage + "Time"))
		{
			cs_ArrayPrefs.SaveInfoCollected(stage + "Time", rating);
		}

		int score = rating > 0 ? 25 : 0;
		foreach (bool found in saveCheese)
		{
			if (found)
				score += 25;
		}
		if (score > cs_ArrayPrefs.LoadLevelScore(stage))
		{
			cs_ArrayPrefs.SaveLevelScore(stage, score);
		}
	}
}
