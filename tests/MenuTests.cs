/*
 * Builds the main menu and level select scenes out of plain GameObjects carrying the game's menu
 * scripts, then drives them through Engine with button clicks, key taps and frames. Build always
 * runs the shared Stage1 builder and adds menu objects only for the two menu scene names.
 * Level.Build chains through it, so stage scenes start from the same base. Progress, scores and
 * cheese counts are stored through cs_ArrayPrefs, and the asserts read the labels, sprites and
 * colours the level select scripts set from them. Volumes and flags are static and outlive scenes,
 * so tests set them before loading and read them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and the level select, built as scenes that load.</summary>
public class MenuTests
{
	/// <summary>
	/// Shared sprite references let the asserts compare an Image's overrideSprite with the exact
	/// sprite handed to cs_GetImages and cs_FuncLevelSelect.
	/// </summary>
	static readonly Sprite locked = Stage1.Art("locked"), empty = Stage1.Art("no cheese"), full = Stage1.Art("all cheese");

	public static void Build(string scene)
	{
		Stage1.Build(scene);
		if (scene == "sn_MainMenu") MainMenu();
		if (scene == "sn_LevelSel") LevelSelect();
	}

	static void MainMenu()
	{
		cs_MenuFunctions menu = Stage1.Make("MainMenuController").AddComponent<cs_MenuFunctions>();
		menu.mainMenuRelated = true;
		menu.bgm = Stage1.Clip("menu theme", 60);
		menu.mouseOverSFX = Stage1.Clip("hover");
		menu.clickedSFX = Stage1.Clip("click");
		GameObject tip = new GameObject("Tooltip", typeof(RectTransform));
		tip.AddComponent<Text>();
		tip.AddComponent<cs_Tooltip>();
		// The loop index is cast to SliderType, so these names must stay in the enum's order. The
		// tests expect them to drive master, BGM and SFX volume, in that order.
		string[] sliders = { "Master slider", "BGM slider", "SFX slider" };
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Stage1.Make(sliders[i]);
			cs_Slider slider = go.AddComponent<cs_Slider>();
			slider.thisSlider = go.AddComponent<Slider>();
			slider.SlideType = (cs_Slider.SliderType)i;
		}
		// The EventSystem lets the how-to-play test read which object is selected.
		Stage1.Make("EventSystem").AddComponent<EventSystem>();
		GameObject howTo = Stage1.Make("HowToPlay-Panel");
		howTo.AddComponent<Animator>();
		Stage1.Make("instruction1", howTo);
		GameObject runner = Stage1.Make("HowToPlay-Player", howTo);
		runner.AddComponent<Animator>();
		howTo.AddComponent<cs_HTPanim>().playerSprite = runner;
		Stage1.Make("Quit").AddComponent<cs_Quit>();
	}

	static void LevelSelect()
	{
		cs_GetImages images = Stage1.Make("MainMenuController").AddComponent<cs_GetImages>();
		images.empty = empty;
		images.oneThirds = Stage1.Art("a third");
		images.twoThirds = Stage1.Art("two thirds");
		images.full = full;
		// Thirty level buttons tagged LevelSelButtons, each with a lock image, a number label and
		// a hidden stopwatch. Each Animation starts disabled; the tests expect only the next
		// unlocked level's animation to play.
		for (int i = 1; i <= 30; i++)
		{
			GameObject button = Stage1.Make("Level " + i, Vector3.zero, null, "LevelSelButtons");
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			button.AddComponent<Animation>().enabled = false;
			Stage1.Make("spr_LevelSelectLock", button).AddComponent<Image>();
			Stage1.Label("Text", button);
			Stage1.Make("Stopwatch-Image", button).AddComponent<Image>().enabled = false;
		}
		Stage1.Label("cheese text", null);
		GameObject window = Stage1.Make("Confirmation Window");
		Stage1.Label("LackLevelProg", window);
		Stage1.Label("LackCheese", window);
		// The window and the unlock text start inactive. GameObject.Find skips inactive objects,
		// so tests find them only after a script shows them.
		window.SetActive(false);
		GameObject unlockText = Stage1.Label("Unlock-Text", null).gameObject;
		unlockText.SetActive(false);

		cs_FuncLevelSelect select = Stage1.Make("LevelSelectController").AddComponent<cs_FuncLevelSelect>();
		select.buttons_go = new List<GameObject>();
		select.confirmationWindow = window;
		select.lockedImage = locked;
		select.unlockText = unlockText;
		Stage1.Button("Back", null, select.backWindow);

		GameObject card = Stage1.Make("Level Card");
		Stage1.Label("Level Text", card);
		GameObject lockedPanel = Stage1.Make("Locked Panel", card);
		Stage1.Label("level progression", lockedPanel);
		GameObject unlockedPanel = Stage1.Make("Unlocked Panel", card);
		Stage1.Label("Score Text", unlockedPanel);
		for (int i = 1; i <= 3; i++) Stage1.Make("Cheese" + i, unlockedPanel).AddComponent<Image>();
		// The level card has a locked panel, an unlocked panel with a score label and three cheese
		// images, and a cheese progress label that starts hidden.
		cs_LevelCfm levelCard = card.AddComponent<cs_LevelCfm>();
		levelCard.lockedPanel = lockedPanel;
		levelCard.unlockedPanel = unlockedPanel;
		levelCard.cheeseProgPanel = Stage1.Label("Cheese Progress", card).gameObject;
		levelCard.cheeseProgPanel.SetActive(false);
	}

	static cs_MenuFunctions Menu { get { return GameObject.Find("MainMenuController").GetComponent<cs_MenuFunctions>(); } }

	public static void Press(string type)
	{
		// The type is set before Clicked runs, and then one frame is stepped so the press is acted
		// on.
		Menu.cfmWindow(type);
		Menu.Clicked();
		Engine.Step();
	}

	static void Click(string button)
	{
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	static Transform Child(string button, string child) { return GameObject.Find(button).transform.FindChild(child); }

	static float SliderValue(string name) { return GameObject.Find(name).GetComponent<Slider>().value; }

	[Fact]
	public void MenuButtonsTooltipAndQuit()
	{
		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		cs_Tooltip tip = GameObject.Find("Tooltip").GetComponent<cs_Tooltip>();
		Engine.Step();
		Assert.True(Screen.showCursor);
		Assert.True(GameObject.Find("Audio: BGM").GetComponent<AudioSource>().isPlaying);
		cs_MenuFunctions first = Menu;
		// Clicked with no type pending leaves the same controller alive.
		first.Clicked();
		Engine.Step();
		Assert.True(first);

		// Opening Options resets the volumes to 1, 0.4 and 0.3 whatever they were, and the sliders
		// and the BGM source follow.
		AudioListener.volume = 0.5f;
		cs_AudioManager.BGMVol = 0.9f;
		cs_AudioManager.SFXVol = 0.1f;
		Press("Options");
		Assert.Equal(new[] { 1f, 0.4f, 0.3f }, new[] { AudioListener.volume, cs_AudioManager.BGMVol, cs_AudioManager.SFXVol });
		Assert.Equal(new[] { 1f, 0.4f, 0.3f }, new[] { SliderValue("Master slider"), SliderValue("BGM slider"), SliderValue("SFX slider") });
		Assert.Equal(0.4f, GameObject.Find("Audio: BGM").GetComponent<AudioSource>().volume);

		// The tooltip goes above the Quit button for "Play" and below it for "Back". HideText
		// removes the tooltip from the scene.
		tip.ShowText("Play");
		tip.TextPositioning(GameObject.Find("Quit"));
		Assert.Equal("Play", GameObject.Find("Tooltip").GetComponent<Text>().text);
		Assert.Equal(new Vector3(0, 1.5f, 0), tip.transform.position);
		tip.ShowText("Back");
		tip.TextPositioning(GameObject.Find("Quit"));
		Assert.Equal(new Vector3(0, -1, 0), tip.transform.position);
		tip.HideText();
		Assert.Null(GameObject.Find("Tooltip"));
		Menu.toggleFull();
		Assert.True(Screen.fullScreen);
		Menu.mouseoverSound();
		Menu.clickedSound();
		Assert.NotNull(GameObject.Find("Audio: hover"));
		Assert.NotNull(GameObject.Find("Audio: click"));

		// Progress resets saved progress from 3 back to 1, so Level 2 then shows locked.
		cs_ArrayPrefs.SaveLevelProg(3);
		Press("Progress");
		Assert.Equal(1, cs_ArrayPrefs.LoadLevelProg());
		Press("LevelSel");
		Engine.Step();
		Assert.Equal("sn_LevelSel", Application.loadedLevelName);
		Assert.Equal(locked, GameObject.Find("Level 2").GetComponent<Image>().overrideSprite);
		Assert.True(Child("Level 2", "spr_LevelSelectLock").GetComponent<Image>().enabled);
		Assert.False(cs_MenuFunctions.resetProgress);
		Click("Back");
		Engine.Step();
		Menu.levelSelectLoad();
		Engine.Step();
		Assert.Equal("sn_LevelSel", Application.loadedLevelName);
		Click("Back");
		Engine.Step();

		// RestartLevel reloads the menu with a new controller, so the old reference tests false.
		// It also clears introEnded and deathCount and sets dialogue.
		cs_Gamecontroller.introEnded = true;
		cs_Gamecontroller.deathCount = 2;
		first = Menu;
		Press("RestartLevel");
		Assert.False(first);
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);
		Assert.True(!cs_Gamecontroller.introEnded && cs_Gamecontroller.dialogue && cs_Gamecontroller.deathCount == 0);
		first = Menu;
		Press("BackMain");
		Assert.False(first);
		Assert.Equal(2, Application.loadedLevel);

		// With toGoLevel at 3, GoToLevel loads sn_Stage1, and that scene's Level Menu controller
		// then loads the credits.
		cs_MenuFunctions.toGoLevel = 3;
		Menu.GoToLevel();
		Engine.Step();
		Assert.Equal("sn_Stage1", Application.loadedLevelName);
		GameObject.Find("Level Menu").GetComponent<cs_MenuFunctions>().toCredits();
		Engine.Step();
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Empty(Engine.errors);

		// Restart from the pause panel plays the intro again.
		Level.Awake();
		Engine.Tap(KeyCode.Escape);
		Click("Restart");
		Assert.True(Play.Until(() => cs_Gamecontroller.introAnimationEnded, 4));

		// Both the Quit press and an OnPress message sent to the Quit object request a quit; each
		// is checked after a fresh start of the menu.
		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		Press("Quit");
		Assert.True(Engine.QuitRequested);
		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		GameObject.Find("Quit").SendMessage("OnPress");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SlidersShowAndSetTheVolumes()
	{
		// The static volumes are set before loading so the sliders start from them, and are put
		// back at the end because they outlive the test.
		cs_AudioManager.BGMVol = 0.4f;
		cs_AudioManager.SFXVol = 0.3f;
		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		Engine.Step();
		Assert.Equal(new[] { 1f, 0.4f, 0.3f }, new[] { SliderValue("Master slider"), SliderValue("BGM slider"), SliderValue("SFX slider") });
		float[] moved = { 0.5f, 0.8f, 0.2f };
		string[] names = { "Master slider", "BGM slider", "SFX slider" };
		for (int i = 0; i < 3; i++)
		{
			// After its value is set, each slider needs change() before the value lands in the
			// matching volume.
			GameObject.Find(names[i]).GetComponent<Slider>().value = moved[i];
			GameObject.Find(names[i]).GetComponent<cs_Slider>().change();
		}
		Assert.Equal(moved, new[] { AudioListener.volume, cs_AudioManager.BGMVol, cs_AudioManager.SFXVol });
		Assert.Equal(0.8f, GameObject.Find("Audio: BGM").GetComponent<AudioSource>().volume);
		cs_AudioManager.BGMVol = 0.4f;
		cs_AudioManager.SFXVol = 0.3f;
	}

	[Fact]
	public void HowToPlayPanelSelectsAndShowsInstructions()
	{
		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		Engine.Step();
		GameObject panel = GameObject.Find("HowToPlay-Panel");
		// On load the first instruction is selected and ShowType is 1. changeType sets ShowType
		// directly.
		Assert.Equal(GameObject.Find("instruction1"), GameObject.Find("EventSystem").GetComponent<EventSystem>().currentSelectedGameObject);
		Assert.Equal(1, panel.GetComponent<Animator>().GetInteger("ShowType"));
		panel.GetComponent<cs_HTPanim>().changeType(3);
		Assert.Equal(3, panel.GetComponent<Animator>().GetInteger("ShowType"));
		Animator runner = GameObject.Find("HowToPlay-Player").GetComponent<Animator>();
		// The runner's isMoving flag is set true again within one frame after being cleared.
		runner.SetBool("isMoving", false);
		Engine.Step();
		Assert.True(runner.GetBool("isMoving"));
	}

	[Fact]
	public void LevelSelectShowsSavedProgressAndLoadsLevels()
	{
		Level.Awake();
		// After stage 1 is finished with every cheese place collected, Level 1 shows the full
		// sprite, a yellow stopwatch and no lock. Level 2 is unlocked, shows the empty sprite and
		// plays its animation, and Level 3 has no number.
		foreach (Vector3 cheese in Stage1.CheesePlaces) Play.Lead(cheese);
		Play.Lead(Stage1.ExitPlace);
		Play.Until(() => GameObject.Find("Buttons-Panel") != null, 10);
		Click("Level Select");
		Engine.Step(2);

		Assert.Equal("sn_LevelSel", Application.loadedLevelName);
		Assert.Equal("1", Child("Level 1", "Text").GetComponent<Text>().text);
		Assert.Equal(full, GameObject.Find("Level 1").GetComponent<Image>().overrideSprite);
		Assert.Equal(Color.yellow, Child("Level 1", "Stopwatch-Image").GetComponent<Image>().color);
		Assert.False(Child("Level 1", "spr_LevelSelectLock").GetComponent<Image>().enabled);
		Assert.Equal(empty, GameObject.Find("Level 2").GetComponent<Image>().overrideSprite);
		Assert.True(GameObject.Find("Level 2").GetComponent<Animation>().isPlaying);
		Assert.False(GameObject.Find("Level 1").GetComponent<Animation>().isPlaying);
		Assert.Equal("", Child("Level 3", "Text").GetComponent<Text>().text);
		Assert.Equal("x 3", GameObject.Find("cheese text").GetComponent<Text>().text);

		// Level 3 asks for level 2 to be completed, and resetWindow hides that message again.
		// Level 15 asks for more cheese.
		Click("Level 3");
		Engine.Step();
		Assert.Equal("Complete Level 2", GameObject.Find("LackLevelProg").GetComponent<Text>().text);
		GameObject.Find("LevelSelectController").GetComponent<cs_FuncLevelSelect>().resetWindow();
		Assert.Null(GameObject.Find("LackLevelProg"));
		Click("Level 15");
		Assert.Equal("Please collect more cheese!", GameObject.Find("LackCheese").GetComponent<Text>().text);
		Click("Back");
		Engine.Step();
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);

		Press("LevelSel");
		Engine.Step();
		// Choosing a level clears introEnded and sets dialogue, as a restart does.
		cs_Gamecontroller.introEnded = true;
		Click("Level 2");
		Engine.Step();
		Assert.Equal("sn_Stage2", Application.loadedLevelName);
		Assert.True(!cs_Gamecontroller.introEnded && cs_Gamecontroller.dialogue);

		Engine.Tap(KeyCode.Escape);
		Click("Main Menu");
		Engine.Step();
		Press("LevelSel");
		Engine.Step();
		// Alpha0 shows the unlock text and lets Level 9 load.
		Engine.Tap(KeyCode.Alpha0);
		Assert.NotNull(GameObject.Find("Unlock-Text"));
		Click("Level 9");
		Engine.Step();
		Assert.Equal("sn_Stage9", Application.loadedLevelName);
		Assert.Empty(Engine.errors);

		Engine.Start(Scenes.List, Build, "sn_MainMenu");
		// Progress 31 is beyond the 30 buttons, yet Level 30 is still labelled and no error is
		// logged.
		cs_ArrayPrefs.SaveLevelProg(31);
		Press("LevelSel");
		Engine.Step();
		Assert.Equal("30", Child("Level 30", "Text").GetComponent<Text>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LevelCardShowsLockScoreAndCheese()
	{
		Engine.Start(Scenes.List, Build, "sn_LevelSel");
		// The score and the first cheese entry are saved before the first frame so the card can
		// read them.
		cs_ArrayPrefs.SaveLevelScore("sn_Stage1", 50);
		cs_ArrayPrefs.SaveInfoCollected("sn_Stage1Cheese0", 1);
		Engine.Step();
		cs_LevelCfm card = GameObject.Find("Level Card").GetComponent<cs_LevelCfm>();

		// Level 3 gets the locked panel with its progress hint. Level 15 gets the cheese
		// requirement with 0 collected.
		Click("Level 3");
		card.UponClicked();
		Assert.Equal("Level 3", GameObject.Find("Level Text").GetComponent<Text>().text);
		Assert.Equal("Complete Level 2", GameObject.Find("level progression").GetComponent<Text>().text);
		Assert.Null(GameObject.Find("Unlocked Panel"));

		Click("Level 15");
		card.UponClicked();
		Assert.Equal("Collect 33 cheese! \nYou have 0 cheese.", GameObject.Find("Cheese Progress").GetComponent<Text>().text);

		Click("Level 1");
		card.UponClicked();
		Assert.Null(GameObject.Find("Locked Panel"));
		Assert.Equal("50", GameObject.Find("Score Text").GetComponent<Text>().text);
		// The test expects the key ending in Cheese0 to colour the image named Cheese1 white while
		// Cheese2 stays black.
		Assert.Equal(Color.white, GameObject.Find("Cheese1").GetComponent<Image>().color);
		Assert.Equal(Color.black, GameObject.Find("Cheese2").GetComponent<Image>().color);

		// Progress 15 alone still leaves Level 15 on the locked panel.
		cs_ArrayPrefs.SaveLevelProg(15);
		Click("Level 15");
		card.UponClicked();
		Assert.Null(GameObject.Find("Unlocked Panel"));
		Assert.NotNull(GameObject.Find("Locked Panel"));
		Assert.Empty(Engine.errors);
	}
}
