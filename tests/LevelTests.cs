/*
 * Drives whole levels frame by frame through the Engine and Play helpers, and checks what the
 * scripts leave behind: objects found by name, label text, static flags on cs_Gamecontroller and
 * values saved through cs_ArrayPrefs. Most tests start from Level.Awake, which leaves the player
 * awake in a stage. The others begin earlier with Play.Begin so they can watch the intro and the
 * dialogue. Time passes only through Engine.Run and Engine.Step, so each timing assert counts from
 * the time advanced before it. Static fields such as deathCount, introEnded and dialogue outlive a
 * scene reload, so several tests check them across reloads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level of the example's scene, played through its scripts.</summary>
public class LevelTests
{
	/// <summary>
	/// Looked up again on each use, because a reload replaces the scene's objects and a stored
	/// reference would point at a destroyed one.
	/// </summary>
	static cs_Gamecontroller Controller { get { return Play.Find("Temp_GameController").GetComponent<cs_Gamecontroller>(); } }

	[Fact]
	public void IntroThenDetectorsThenWakeUpGivesTheHud()
	{
		Play.Begin();
		GameObject intro = Play.Find("prefb_LevelIntro");
		float restingY = intro.transform.position.y;
		// The intro has not moved after 3.1 s but has ended and risen by 3.3 s, so the end of the
		// intro falls between the two.
		Engine.Run(3.1f);
		Assert.False(cs_Gamecontroller.introAnimationEnded);
		Assert.Equal(restingY, intro.transform.position.y);
		Engine.Run(0.2f);
		Assert.True(cs_Gamecontroller.introAnimationEnded);
		Assert.True(intro.transform.position.y > restingY);

		Play.ThroughDialogue((line, portrait) => { });
		cs_Detector[] detectors = GameObject.FindGameObjectsWithTag("Detector").Select(d => d.GetComponent<cs_Detector>()).ToArray();
		// The first detector switches on within a second of the dialogue ending and the second
		// does not yet. Half a second later both are on and the first has locked the mouse.
		Assert.True(Play.Until(() => detectors[0].activate, 1));
		Assert.False(detectors[1].activate);
		Engine.Run(0.5f);
		Assert.True(detectors[1].activate && detectors[0].mouseLocked);
		Assert.True(Play.Until(() => Play.Find("Text-Panel") != null, 1));
		// Stage 1 asks for a 30-second goal; the later stage 23 check expects a 60-second one.
		Assert.Equal("Level 1", Play.Text("Level-Text"));
		Assert.Equal("Goal: 30 seconds", Play.Text("Time-Text"));

		Play.Wake();
		Assert.True(cs_Gamecontroller.introEnded);
		Assert.Equal(cs_Player.State.Follow, Play.Player.state);
		Assert.True(Play.Until(() => detectors.All(d => !d.activate), 1));
		Assert.NotNull(Play.Find("HUD-Panel"));
		Assert.Null(Play.Find("Text-Panel"));
		Assert.Empty(Engine.errors);

		// A second scene in the same test. One click after a second ends its dialogue at once, and
		// the text panel may take up to four seconds to appear.
		Play.Begin("sn_Stage23");
		Engine.Run(1);
		Engine.Click();
		Assert.False(cs_Gamecontroller.dialogue);
		Assert.True(Play.Until(() => Play.Find("Text-Panel") != null, 4));
		Assert.Equal("Goal: 60 seconds", Play.Text("Time-Text"));
		Play.Wake();
		Engine.Run(2);
		// The clock counts down from the goal: 60 minus the 2 s run after waking shows 58.
		Assert.Equal("58", Play.Text("TimeEstimated"));
	}

	[Fact]
	public void PlayerFollowsTheOrbSleepsWakesGodModeAndCamera()
	{
		Level.Awake();
		Transform player = Play.Player.transform;
		// The orb sits exactly on the pointer after one frame. The player then covers 1.45 to 1.55
		// units in 0.5 s, about 3 units a second.
		Engine.Point(new Vector3(-1, 0, 0));
		Engine.Step();
		Assert.Equal(new Vector3(-1, 0, 0), GameObject.FindWithTag("LightOrb").transform.position);
		float x = player.position.x;
		Engine.Run(0.5f);
		Assert.InRange(player.position.x - x, 1.45f, 1.55f);

		Engine.Point(player.position + new Vector3(-2, 0, 0));
		Engine.Run(0.1f);
		// Pointing behind the player turns it around by making localScale.x negative.
		Assert.True(player.localScale.x < 0);
		// A point far above the player puts it in Idle, and after that it no longer moves
		// sideways.
		Engine.Point(player.position + new Vector3(0, 6, 0));
		Engine.Run(0.1f);
		x = player.position.x;
		Engine.Run(0.5f);
		Assert.Equal(cs_Player.State.Idle, Play.Player.state);
		Assert.Equal(x, player.position.x);

		Engine.Point(player.position + new Vector3(1, 0, 0));
		Engine.Run(0.1f);
		// Each click toggles between Sleep and Follow; each state is checked one frame after its
		// click.
		Engine.Click();
		Engine.Step();
		Assert.Equal(cs_Player.State.Sleep, Play.Player.state);
		Engine.Click();
		Engine.Step();
		Assert.Equal(cs_Player.State.Follow, Play.Player.state);

		Engine.Tap(KeyCode.G);
		Assert.True(Play.Player.godMode);
		Assert.Equal(Color.magenta, player.GetComponent<SpriteRenderer>().material.color);
		Assert.NotNull(Play.Find("GodMode-Text"));

		Engine.Point(player.position + new Vector3(0, 6, 0));
		Engine.Run(0.1f);
		// After the jump, 1.1 s is enough for the camera to sit on the player's x and y at z -10.
		Engine.Tap(KeyCode.Space);
		Engine.Run(1.1f);
		Vector3 cam = Camera.main.transform.position;
		Assert.Equal(new Vector3(player.position.x, player.position.y, -10), cam);
	}

	[Fact]
	public void DialogueTypesLettersSkipsAdvancesAndEnds()
	{
		Play.Begin();
		Text text = Play.Find("prefb_DialogueText").GetComponent<Text>();
		cs_DialoguePanel talk = Play.Find("Dialogue").GetComponent<cs_DialoguePanel>();
		// Text is typed one letter per frame, with each letter wrapped in its own colour tag;
		// Play.Plain strips the tags before comparing.
		Assert.Equal("<color=white>W</color>", text.text);
		Engine.Step();
		Assert.Equal("<color=white>W</color><color=white>a</color>", text.text);
		Assert.Equal("portrait orb", talk.dialoguePanel.GetComponent<Image>().sprite.name);

		// A click while a line is typing completes that line instead of advancing. The next click
		// moves to the second line and its other portrait.
		Engine.Click();
		Assert.Equal("Wake up, Ched!", Play.Plain(text.text));
		Assert.Contains("<color=yellow>C</color>", text.text);
		Engine.Click();
		Assert.Equal("portrait cat", talk.dialoguePanel.GetComponent<Image>().sprite.name);
		Assert.Equal("F", Play.Plain(text.text));

		// Pausing removes the dialogue panel, and Resume brings it back one frame later.
		Engine.Tap(KeyCode.Escape);
		Assert.Null(Play.Find("prefb_DialoguePanel"));
		Play.Find("Resume").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.NotNull(Play.Find("prefb_DialoguePanel"));

		Play.Until(() => !talk.typing, 2);
		Assert.True(cs_Gamecontroller.dialogue);
		Engine.Click();
		Assert.False(cs_Gamecontroller.dialogue);
		// GetLine returns "failed" both for an ID the scene lacks and for a scene with no
		// dialogue.
		Assert.Equal("failed", cs_XMLReader.Instance.GetLine("sn_Stage1", "/Line[@ID='", 3));
		Assert.Equal("failed", cs_XMLReader.Instance.GetLine("sn_Nowhere", "/Line[@ID='", 1));

		// SkipAll ends the dialogue without any click.
		Play.Begin();
		Play.Find("Dialogue").GetComponent<cs_DialoguePanel>().SkipAll();
		Assert.False(cs_Gamecontroller.dialogue);
	}

	[Fact]
	public void HudSlidesInClockRunsInPlayAndReplayButtonAfterThreeDeaths()
	{
		Level.Awake();
		Engine.Step(2);
		Transform hud = Play.Find("HUD-Panel").transform;
		// The HUD starts above the view and slides down to y 4 within two seconds.
		Assert.True(hud.position.y > 8);
		Engine.Run(2);
		Assert.InRange(hud.position.y, 3.99f, 4.01f);

		// Worked clock: a 30 s goal minus 2 s run gives 28, and the paused second leaves it at 28.
		// A further 18.5 s leaves 9.5, shown with one decimal once the value is under ten. Ten
		// more seconds pass zero and show Gone.
		Assert.Equal("28", Play.Text("TimeEstimated"));
		Engine.Tap(KeyCode.Escape);
		Engine.Run(1);
		Assert.Equal("28", Play.Text("TimeEstimated"));
		Play.Find("Resume").GetComponent<Button>().onClick.Invoke();
		Engine.Run(18.5f);
		Assert.Matches(@"^9\.\d$", Play.Text("TimeEstimated"));
		Engine.Run(10);
		Assert.Equal("Gone", Play.Text("TimeEstimated"));

		// cheeseGrow enlarges the slot past 1.6, then eases it back near 1 by the time LerpYes
		// turns false.
		hud.GetComponent<cs_HUD>().cheeseGrow(2);
		Transform slot = Play.Find("HUD-Cheese2").transform;
		Assert.True(Play.Until(() => slot.localScale.x > 1.6f, 1));
		Assert.True(Play.Until(() => !hud.GetComponent<cs_HUD>().LerpYes, 1));
		Assert.InRange(slot.localScale.x, 0.9f, 1.1f);

		// Each pass kills the player and waits for the reload. The replay button appears only
		// after the third death, because deathCount carries across reloads.
		for (int death = 1; death <= 3; death++)
		{
			Assert.Null(Play.Find("AutoButton"));
			Play.Player.state = cs_Player.State.Die;
			Engine.Run(1.6f);
		}
		Assert.NotNull(Play.Find("AutoButton"));
		// About ten seconds later the button has dropped below the HUD, and two seconds after that
		// it is gone. loadAuto still loads sn_Auto1.
		Engine.Run(10.5f);
		Assert.True(Play.Find("AutoButton").transform.position.y < Play.Find("HUD-Panel").transform.position.y - 1);
		Engine.Run(2);
		Assert.Null(Play.Find("AutoButton"));
		Play.Find("HUD-Panel").GetComponent<cs_hudText>().loadAuto();
		Engine.Step();
		Assert.Equal("sn_Auto1", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerTakesACheese()
	{
		Level.Awake();
		GameObject cheese = GameObject.Find("prefb_Cheese");
		Assert.Equal("mozzarella", cheese.GetComponent<SpriteRenderer>().sprite.name);
		// Reaching the first cheese place marks saveCheese[0], plays the cheese sound, starts the
		// HUD slot animation and spawns a sparkle. The cheese is destroyed by the next frame,
		// which Unity's destroyed-object test reports as false.
		Engine.Point(Stage1.CheesePlaces[0]);
		Assert.True(Play.Until(() => Controller.saveCheese[0], 3));
		Assert.NotNull(Play.Find("Audio: cheese"));
		Assert.True(Play.Find("HUD-Panel").GetComponent<cs_HUD>().LerpYes);
		Assert.NotNull(Play.Find("prefb_CheeseSparkle(Clone)"));
		Engine.Step();
		Assert.False(cheese);
		Assert.True(Play.Find("HUD-Cheese1").transform.localScale.x > 1);
	}

	[Fact]
	public void CheckPointsTurnRedAndTheReloadedLevelStartsThere()
	{
		Level.Awake();
		// Level.Prefab tags pieces Untagged by default, so the check points are picked out by name
		// among the objects with that tag.
		GameObject[] points = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "prefb_CheckPoint").ToArray();
		Play.Lead(Stage1.CheckPointPlaces[0]);
		Assert.True(cs_Gamecontroller.checkPoint);
		Assert.Equal(Color.red, points[0].GetComponent<SpriteRenderer>().color);
		Assert.Equal(Stage1.CheckPointPlaces[0], cs_Gamecontroller.char1Pos);

		// Only the most recently reached check point is red, and char1Pos moves to it.
		Play.Lead(Stage1.CheckPointPlaces[1]);
		Engine.Step();
		Assert.Equal(Color.red, points[1].GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.white, points[0].GetComponent<SpriteRenderer>().color);
		Assert.Equal(Stage1.CheckPointPlaces[1], cs_Gamecontroller.char1Pos);

		// After the death reload the old check point objects are gone, and the player starts at
		// the last check point reached.
		Play.Player.state = cs_Player.State.Die;
		Engine.Run(1.6f);
		Assert.False(points[1]);
		Assert.Equal(Stage1.CheckPointPlaces[1], Play.Player.transform.position);

		// Progress is set to 2 so that Level 2 can be chosen. A check point reached in stage 1
		// does not carry into stage 2, where the player starts at Stage1.PlayerStart.
		cs_ArrayPrefs.SaveLevelProg(2);
		Engine.Tap(KeyCode.Escape);
		Play.Find("Main Menu").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		MenuTests.Press("LevelSel");
		Engine.Step();
		Play.Find("Level 2").GetComponent<Button>().onClick.Invoke();
		Engine.Step(2);
		Assert.Equal("sn_Stage2", Application.loadedLevelName);
		Assert.Equal(Stage1.PlayerStart, Play.Player.transform.position);
	}

	[Fact]
	public void DeathReloadsTheLevelButNotInGodMode()
	{
		Level.Awake();
		Engine.Run(1);
		cs_Player ched = Play.Player;
		ched.state = cs_Player.State.Die;
		Engine.Step();
		// One frame after Die: the death animation flag is set, the death sound plays, the count
		// is 1, the sprite and collider are off and the music time is kept.
		Assert.True(ched.anim.GetBool("isDead"));
		Assert.NotNull(Play.Find("Audio: death"));
		Assert.Equal(1, cs_Gamecontroller.deathCount);
		Assert.False(ched.GetComponent<SpriteRenderer>().enabled || ched.GetComponent<BoxCollider2D>().enabled);
		Assert.True(cs_MenuFunctions.bgmTime > 1);
		// The reload happens between 1.4 and 1.5 s after that frame, after which the old player
		// reference tests false.
		Engine.Run(1.4f);
		Assert.True(ched);
		Engine.Run(0.1f);
		Assert.False(ched);
		Assert.Equal("sn_Stage1", Application.loadedLevelName);

		// In god mode the Die state is overridden, so deathCount stays at the 1 carried over from
		// the reload.
		Engine.Tap(KeyCode.G);
		Play.Player.state = cs_Player.State.Die;
		Engine.Step(2);
		Assert.NotEqual(cs_Player.State.Die, Play.Player.state);
		Assert.Equal(1, cs_Gamecontroller.deathCount);
		Assert.True(Play.Player.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void ExitGivesResultsAndSavesProgress()
	{
		Level.Awake();
		// Collecting both cheese places and then reaching the exit gives the victory state, the
		// HUD exit state and a shrink hole. Progress and the cheese total are saved at once.
		Play.Lead(Stage1.CheesePlaces[0]);
		Play.Lead(Stage1.CheesePlaces[1]);
		Play.Lead(Stage1.ExitPlace);
		Assert.Equal(cs_Player.State.Victory, Play.Player.state);
		Assert.Equal(cs_HUD.State.exit, Play.Find("HUD-Panel").GetComponent<cs_HUD>().state);
		Assert.NotNull(Play.Find("prefb_ShrinkHole"));
		Assert.Equal(2, cs_ArrayPrefs.LoadLevelProg());
		Assert.Equal(2, cs_ArrayPrefs.LoadInfoCollected("totalCheese"));
		// The status panel is gone after 1.7 s, and the result buttons appear later with a score
		// of 75 and "Excellent!", matching the per-level entries saved.
		Engine.Run(1.7f);
		Assert.Null(Play.Find("Status-Panel"));
		Assert.True(Play.Until(() => Play.Find("Buttons-Panel") != null, 10));
		Assert.Equal("Excellent!", Play.Text("final-text"));
		Assert.Equal(75, Play.Find("Progress-Slider").GetComponent<Slider>().value);
		Assert.Equal(1, cs_ArrayPrefs.LoadInfoCollected("sn_Stage1Time"));
		Assert.Equal(75, cs_ArrayPrefs.LoadLevelScore("sn_Stage1"));
		Assert.Equal(1, cs_ArrayPrefs.LoadInfoCollected("sn_Stage1Cheese1"));
		Assert.Equal(0, cs_ArrayPrefs.LoadInfoCollected("sn_Stage1Cheese2"));
		Play.Find("Next Level").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.Equal("sn_Stage2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);

		// Stage 2 is then played until its clock reads Gone, so its rating drops to "Try Harder!".
		Engine.Step();
		Play.ThroughDialogue((line, portrait) => { });
		Play.Until(() => Play.Find("Text-Panel") != null, 3);
		Play.Wake();
		Engine.Step(2);
		Assert.True(Play.Until(() => Play.Text("TimeEstimated") == "Gone", 6));
		Play.Lead(new Vector3(-5, -2.5f, 0));
		Play.Lead(new Vector3(6, -2.5f, 0));
		Play.Lead(Stage1.ExitPlace);
		Assert.True(Play.Until(() => Play.Find("Buttons-Panel") != null, 10));
		Assert.Equal("Try Harder!", Play.Text("final-text"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NextLevelAfterStage14IsRefusedWithoutThirtyThreeCheeses()
	{
		// Stage 14 ends with "Great!". Next Level then stays in the scene and shows the 33-cheese
		// requirement instead of loading the next level.
		Level.Awake("sn_Stage14");
		Play.Lead(Stage1.ExitPlace);
		Assert.True(Play.Until(() => Play.Find("Buttons-Panel") != null, 10));
		Assert.Equal("Great!", Play.Text("final-text"));
		Play.Find("Next Level").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.Equal("sn_Stage14", Application.loadedLevelName);
		Assert.Contains("requires 33 cheese", Play.Text("LackCheeseText"));
		Play.Find("Level Select").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.Equal("sn_LevelSel", Application.loadedLevelName);
	}

	[Fact]
	public void EscapePausesAndResumeResumes()
	{
		Level.Awake();
		// Pausing sets timeScale to 0, so a second of run time with a new pointer leaves the
		// player where it was. Resume restores timeScale 1 and sets hiddenPause.
		Engine.Tap(KeyCode.Escape);
		Assert.NotNull(Play.Find("Pause Panel"));
		Assert.False(Controller.hiddenPause);
		Assert.Equal(0, Time.timeScale);
		Vector3 at = Play.Player.transform.position;
		Engine.Point(new Vector3(0, 0, 0));
		Engine.Run(1);
		Assert.Equal(at, Play.Player.transform.position);

		Play.Find("Resume").GetComponent<Button>().onClick.Invoke();
		Engine.Run(1);
		Assert.Null(Play.Find("Pause Panel"));
		Assert.True(Controller.hiddenPause);
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(at, Play.Player.transform.position);
	}
}
