/*
 * Counts down the level's goal time, read from cs_XMLReader and parsed with the invariant culture
 * so a decimal point parses regardless of locale. It ticks only while the intro has ended, no
 * dialogue is running and no exit is in progress. It shows whole seconds from 10 upward, one
 * decimal below 10, and "Gone" once below 0. After more than two deaths, if a matching auto scene
 * exists, the auto button is shown for 10 s and then slides away. loadAuto loads that auto scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class cs_hudText : MonoBehaviour 
{
	public float currentTime;
	string currText;
	GameObject textGO;
	bool levelStart;
	public GameObject autoButton;
	string levelName;
	bool autoExists;
	bool moveAuto;

	// Use this for initialization
	void Start () 
	{
		if(GameObject.Find("Prefb_AutoOverlay") == null)
		{
			currentTime = float.Parse(cs_XMLReader.Instance.GetTime(Application.loadedLevelName), System.Globalization.CultureInfo.InvariantCulture);
			CheckAutoButton();

			// Triggers from the third death onward, and only if CheckAutoButton found a loadable
			// auto scene.
			if(cs_Gamecontroller.deathCount > 2 && autoExists)
			{
				StartCoroutine(ButtonAppear());
				moveAuto = true;
			}

			textGO = GameObject.Find ("TimeEstimated");

		}
	}

	private void CheckAutoButton()
	{
		// Scene index 5 gives "sn_Auto3"; CanStreamedLevelBeLoaded tests that this scene can be
		// loaded.
		int currentIndex = Application.loadedLevel - 2;
		levelName = "sn_Auto" + currentIndex;

		if(Application.CanStreamedLevelBeLoaded(levelName))
		{
			autoExists = true;
		}else
		{
			autoExists = false;
		}
	}

	void Update () 
	{
		if(GameObject.Find("Prefb_AutoOverlay") == null)
		{
			if(cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue && !cs_Gamecontroller.exitBool)
			{
				currentTime -= Time.deltaTime;
			}	

			if(currentTime < 0)
			{
				textGO.GetComponent<Text>().text = "Gone";
			}else if (currentTime >= 10)
			{
				// For example, 12.6 shows as "13" and 9.44 as "9.4".
				textGO.GetComponent<Text>().text = currentTime.ToString("F0");
			}else if (currentTime < 10)
			{
				textGO.GetComponent<Text>().text = currentTime.ToString("F1");
			}
		}
	}
	

	private IEnumerator ButtonAppear()
	{
		autoButton.SetActive(true);
		yield return new WaitForSeconds(10);
		// Disappear sets the button's target back below the screen; the 2 s wait lets it slide
		// away before it is deactivated.
		autoButton.GetComponent<cs_autoButton>().Disappear();
		yield return new WaitForSeconds(2);
		autoButton.SetActive(false);

	}


	public void loadAuto()
	{
		Screen.showCursor = true;
		cs_Gamecontroller.introEnded = false;
		Application.LoadLevel(levelName);
	}
}
