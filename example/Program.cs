/*
 * Plays level 1 from loading to the saved results through Play's helpers, in the order the level's
 * scripts need: dialogue, detectors, wake-up, checkpoint, the three cheeses, the exit and then the
 * results screen. Each wait is capped by Until, which returns false when its time runs out. The
 * print after each wait shows the statics and scene objects that step should have changed. Saved
 * progress read at the end comes from this run alone, because Engine.Start clears PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part (the scene list, the objects of level 1) and plays level 1 as a
/// player would, printing what the scripts did at each step.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Play.Begin();
		Console.WriteLine("Loaded " + Application.loadedLevelName + " (scene " + Application.loadedLevel + "), cursor shown: " + Screen.showCursor);

		Play.ThroughDialogue((line, portrait) => Console.WriteLine("Dialogue [" + portrait + "]: " + line));
		Console.WriteLine("Dialogue over: " + !cs_Gamecontroller.dialogue + ", intro animation ended: " + cs_Gamecontroller.introAnimationEnded);

		foreach (GameObject detector in GameObject.FindGameObjectsWithTag("Detector"))
		{
			cs_Detector d = detector.GetComponent<cs_Detector>();
			// Each detector gets up to 3 seconds, which is 150 frames of 0.02 s, and the detectors
			// are waited on in the order the tag search returns them.
			Play.Until(() => d.activate, 3);
			Console.WriteLine("Detector at " + detector.transform.position + " switched on");
		}
		Play.Until(() => Play.Find("Text-Panel") != null, 3);
		Console.WriteLine("Text panel: \"" + Play.Text("Level-Text") + "\", \"" + Play.Text("Time-Text") + "\"");

		Play.Wake();
		Console.WriteLine("Wake-up: player " + Play.Player.state + ", intro ended: " + cs_Gamecontroller.introEnded);
		Engine.Step(2);
		Console.WriteLine("HUD shown: " + (Play.Find("HUD-Panel") != null) + ", text panel gone: " + (Play.Find("Text-Panel") == null));

		// saveCheese is a field of the controller instance rather than a static flag, so the
		// component is fetched once here for the cheese prints.
		cs_Gamecontroller controller = Play.Find("Temp_GameController").GetComponent<cs_Gamecontroller>();
		Play.Lead(Stage1.CheckPointPlaces[0]);
		Console.WriteLine("Checkpoint reached: " + cs_Gamecontroller.checkPoint + ", respawn at " + cs_Gamecontroller.char1Pos);
		for (int i = 0; i < Stage1.CheesePlaces.Length; i++)
		{
			Play.Lead(Stage1.CheesePlaces[i]);
			Engine.Step(2);
			Console.WriteLine("Cheese " + (cs_CollectableCheese.CheeseType)i + " taken: " + controller.saveCheese[i]
				+ ", HUD-Cheese" + (i + 1) + " scale " + Play.Find("HUD-Cheese" + (i + 1)).transform.localScale.x.ToString("F2")
				+ ", clock " + Play.Text("TimeEstimated"));
		}

		Play.Lead(Stage1.ExitPlace);
		Console.WriteLine("Exit: player " + Play.Player.state + ", music time kept: " + cs_MenuFunctions.bgmTime);
		Play.Until(() => Play.Find("Status-Panel") != null, 3);
		Console.WriteLine("Results shown at " + Time.time.ToString("F2") + " s");
		// This is kept across calls so that each new final-text prints once while the results
		// panel counts up; the wait ends when the buttons panel shows or after 1000 frames.
		string rating = "";
		Play.Until(() =>
		{
			string now = Play.Text("final-text");
			if (now != rating && now != "") Console.WriteLine("Rating: " + (rating = now) + " (bar " + Play.Find("Progress-Slider").GetComponent<UnityEngine.UI.Slider>().value + ")");
			return Play.Find("Buttons-Panel") != null;
		}, 20);
		Console.WriteLine("Bar: " + Play.Find("Progress-Slider").GetComponent<UnityEngine.UI.Slider>().value
			+ ", perfect: " + (Play.Find("Perfect-Panel") != null) + ", buttons shown: " + (Play.Find("Buttons-Panel") != null));

		// LoadLevelProg reads 1 when nothing was saved; the stage keys are the scene name plus
		// Time or Score, as cs_Gamecontroller writes them.
		Console.WriteLine("Saved progress: levels open up to " + cs_ArrayPrefs.LoadLevelProg()
			+ ", total cheese " + cs_ArrayPrefs.LoadInfoCollected("totalCheese")
			+ ", stage 1 time rating " + cs_ArrayPrefs.LoadInfoCollected("sn_Stage1Time")
			+ ", stage 1 score " + cs_ArrayPrefs.LoadLevelScore("sn_Stage1"));
		Console.WriteLine("Script errors: " + Engine.errors.Count);
	}
}
