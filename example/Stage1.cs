/*
 * Builds the objects a level's scripts look up by name and tag, and wires the fields those scripts
 * read. Play.Begin hands Build to Engine.Start as the scene builder, and Build fills only scenes
 * whose name starts with sn_Stage, so every stage gets this same layout. Objects that scripts
 * reveal later are made and wired while active, then deactivated, because GameObject.Find only
 * reaches active objects. The places are public so Program can lead the player to the same cheese,
 * checkpoint and exit spots that Level used.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for a level (level 1 in the example): the objects of "sn_StageN" that the scripts look up, by the names
/// and tags they use. Art and sound are blank placeholders (empty sprites, silent clips).
/// </summary>
public static class Stage1
{
	/// <summary>
	/// Along x the player starts at -5, followed by checkpoint 0 at -3.5, the cheeses at -2, 1 and
	/// 3, checkpoint 1 at 4.5 and the exit at 6.
	/// </summary>
	public static readonly Vector3 PlayerStart = new Vector3(-5, 0, 0);
	public static readonly Vector3[] CheesePlaces = { new Vector3(-2, 0, 0), new Vector3(1, 1, 0), new Vector3(3, -1, 0) };
	public static readonly Vector3[] CheckPointPlaces = { new Vector3(-3.5f, 0, 0), new Vector3(4.5f, 0, 0) };
	public static readonly Vector3 ExitPlace = new Vector3(6, 0, 0);

	/// <summary>
	/// The parent is set with worldPositionStays false before the position is assigned, so the
	/// given position ends up as the world position whether or not there is a parent.
	/// </summary>
	public static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.position = position;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// Under a parent this places the object at the world origin, not at the parent's position,
	/// because Make sets the world position.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null) { return Make(name, Vector3.zero, parent); }

	/// <summary>A silent clip, a tenth of a second long unless told otherwise.</summary>
	public static AudioClip Clip(string name, float seconds = 0.1f) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }

	/// <summary>
	/// The sprite carries only a name, which is what ThroughDialogue reports as the portrait.
	/// </summary>
	public static Sprite Art(string name) { return new Sprite { name = name }; }

	/// <summary>
	/// A trigger box is used for the orb, detectors, cheeses, checkpoints and exit; the player's
	/// box is solid.
	/// </summary>
	public static T Box<T>(GameObject go, float width, float height, bool trigger) where T : Collider2D
	{
		T box = go.AddComponent<T>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	public static Text Label(string name, GameObject parent) { return Make(name, parent).AddComponent<Text>(); }

	public static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction click)
	{
		Button button = Make(name, parent).AddComponent<Button>();
		button.onClick.AddListener(click);
		return button;
	}

	/// <summary>
	/// The engine calls this on each scene load with the scene's name. Menus and sn_Auto1 stay
	/// empty, and sn_Stage1 to sn_Stage30 all get the level-1 layout.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene.StartsWith("sn_Stage")) Level();
	}

	/// <summary>The objects every level shares: camera, controller, player, orb, intro, dialogue, HUD, exit, results and pause.</summary>
	public static void Level()
	{
		// The MainCamera tag makes this the camera Engine.Point uses to turn world places into
		// pointer positions.
		GameObject cam = Make("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<cs_CameraShake>();
		cam.AddComponent<cs_RTSCamera>();

		// cs_Gamecontroller.Start plays this 120-second silent clip as music, which creates the
		// Audio: BGM source that SaveBGMTime later reads.
		Make("Temp_GameController", Vector3.zero, null, "GameController").AddComponent<cs_Gamecontroller>().BGM = Clip("level theme", 120);

		GameObject player = Make("prefb_Player", PlayerStart, null, "Player");
		Make("prefb_RunDust", player).AddComponent<ParticleSystem>();
		player.AddComponent<Animator>();
		player.AddComponent<LineRenderer>();
		player.AddComponent<SpriteRenderer>();
		Box<BoxCollider2D>(player, 0.8f, 0.8f, false);
		player.AddComponent<Rigidbody2D>();
		cs_Player ched = player.AddComponent<cs_Player>();
		ched.deathSfx = Clip("death");
		ched.wakeUpSfx = Clip("wake up");
		ched.sleepSfx = Clip("human snore");

		GameObject orb = Make("prefb_LightOrb", new Vector3(0, -4, 0), null, "LightOrb");
		orb.AddComponent<SpriteRenderer>();
		Box<BoxCollider2D>(orb, 0.3f, 0.3f, true);
		orb.AddComponent<Rigidbody2D>();
		orb.AddComponent<cs_LightOrb>();

		GameObject canvas = Make("Canvas");
		Label("GodMode-Text", canvas).text = "God mode";

		GameObject intro = Make("prefb_LevelIntro", canvas);
		intro.AddComponent<SpriteRenderer>();
		intro.AddComponent<Animator>();
		Make("Intro-Title", intro).AddComponent<SpriteRenderer>();
		intro.AddComponent<cs_LevelIntro>();

		// The ping and sparkle prefabs are kept out of the scene, so only the copies made from
		// them are ever found or updated.
		GameObject ping = Engine.Prefab("prefb_Ping");
		ping.AddComponent<SpriteRenderer>();
		ping.AddComponent<cs_DetectorPing>();
		for (int i = 0; i < 2; i++)
		{
			// i = 0 puts a detector at (-1, 2.5) and i = 1 at (2, 2.5); both share the one ping
			// prefab.
			GameObject detector = Make("prefb_Detector", new Vector3(-1 + 3 * i, 2.5f, 0), null, "Detector");
			detector.AddComponent<SpriteRenderer>().color = Color.cyan;
			Box<BoxCollider2D>(detector, 1, 1, true);
			cs_Detector d = detector.AddComponent<cs_Detector>();
			d.range = 2;
			d.ping = ping;
			GameObject swirl = Make("Swirl", detector);
			swirl.AddComponent<SpriteRenderer>();
			swirl.AddComponent<Animator>();
			swirl.AddComponent<cs_Detector_Swirl>();
		}

		GameObject dialogue = Make("Dialogue", canvas);
		// ThroughDialogue reads the panel's Image sprite name as the portrait and the
		// prefb_DialogueText label as the line.
		GameObject panel = Make("prefb_DialoguePanel", dialogue);
		panel.AddComponent<Image>();
		Label("prefb_DialogueText", panel);
		cs_DialoguePanel talk = dialogue.AddComponent<cs_DialoguePanel>();
		talk.dialoguePanel = panel;
		talk.sprites = new[] { Art("portrait Ched"), Art("portrait orb"), Art("portrait cat") };
		talk.beep = Clip("beep");

		// HUD-Panel is hidden at the end of this block, so cs_Sleep is handed it directly; Find
		// sees it only once something shows it again.
		GameObject hud = Make("HUD-Panel", new Vector3(0, 4, 0), canvas);
		for (int i = 1; i <= 3; i++) Make("HUD-Cheese" + i, hud).AddComponent<Image>();
		Label("TimeEstimated", hud);
		GameObject autoButton = Make("AutoButton", hud);
		autoButton.AddComponent<cs_autoButton>();
		// The AutoButton starts hidden, so cs_hudText gets it through its field rather than by
		// name.
		autoButton.SetActive(false);
		hud.AddComponent<cs_HUD>();
		hud.AddComponent<cs_hudText>().autoButton = autoButton;
		hud.SetActive(false);

		GameObject sleep = Make("Sleep-Panel", canvas);
		GameObject textPanel = Make("Text-Panel", sleep);
		Label("Level-Text", textPanel);
		Label("Time-Text", textPanel);
		sleep.AddComponent<cs_Sleep>().hud = hud;

		// All three cheeses share the same three sprites. Each cheese's kind is its index i, the
		// same index Program uses for saveCheese and HUD-Cheese i + 1.
		Sprite[] cheeseArt = { Art("mozzarella"), Art("parmesan"), Art("cheddar") };
		GameObject sparkle = Engine.Prefab("prefb_CheeseSparkle");
		sparkle.AddComponent<ParticleSystem>();
		for (int i = 0; i < 3; i++)
		{
			GameObject cheese = Make("prefb_Cheese", CheesePlaces[i]);
			cheese.AddComponent<SpriteRenderer>();
			Box<BoxCollider2D>(cheese, 0.5f, 0.5f, true);
			cs_CollectableCheese c = cheese.AddComponent<cs_CollectableCheese>();
			c.theCheese = (cs_CollectableCheese.CheeseType)i;
			c.cheeseSprite = cheeseArt;
			c.cheeseSFX = Clip("cheese");
			c.particleSys = sparkle;
		}

		foreach (Vector3 place in CheckPointPlaces)
		{
			GameObject checkPoint = Make("prefb_CheckPoint", place);
			checkPoint.AddComponent<SpriteRenderer>();
			Box<BoxCollider2D>(checkPoint, 0.5f, 2, true);
			checkPoint.AddComponent<cs_CheckPoint>();
		}

		// Results must run before the shrink hole is made, so that Status-Panel is still active
		// for GameObject.Find to hand it to summaryLevel; only after that is the panel hidden.
		Results(canvas);
		GameObject shrinkHole = Make("prefb_ShrinkHole", ExitPlace);
		Make("prefb_ShrinkHoleBorder", shrinkHole).AddComponent<cs_ShrinkHoleBorder>();
		shrinkHole.AddComponent<cs_ShrinkHole>().summaryLevel = GameObject.Find("Status-Panel");
		// The shrink hole starts hidden and is reached through the door's ShrinkHole field, at the
		// same spot as the exit bar.
		shrinkHole.SetActive(false);
		GameObject.Find("Status-Panel").SetActive(false);

		GameObject exit = Make("prefb_ExitBar", ExitPlace);
		Box<BoxCollider2D>(exit, 1, 2, true);
		cs_ExitDoorBehaviour door = exit.AddComponent<cs_ExitDoorBehaviour>();
		door.victorySound = Clip("victory");
		door.ShrinkHole = shrinkHole;

		cs_MenuFunctions menu = Make("Level Menu").AddComponent<cs_MenuFunctions>();
		// Pause Panel is left active so cs_Gamecontroller.Start can find it by name and hide it.
		GameObject pause = Make("Pause Panel", canvas);
		Button("Resume", pause, menu.ResumeLevel);
		Button("Restart", pause, () => { menu.cfmWindow("RestartLevel"); menu.Clicked(); });
		Button("Main Menu", pause, () => { menu.cfmWindow("BackMain"); menu.Clicked(); });
	}

	/// <summary>The results panel and its named parts, shown by the shrink hole.</summary>
	static void Results(GameObject canvas)
	{
		GameObject status = Make("Status-Panel", canvas);
		GameObject cheesePanel = Make("CheesePanel", new Vector3(0, 1, 0), status);
		for (int i = 1; i <= 3; i++) Make("Cheese" + i, cheesePanel).AddComponent<Image>();
		GameObject watch = Make("TimeWatch", cheesePanel);
		watch.AddComponent<Image>();
		watch.AddComponent<Animator>().enabled = false;
		GameObject completion = Make("Completion panel", new Vector3(0, -1, 0), status);
		Slider bar = Make("Progress-Slider", completion).AddComponent<Slider>();
		// 100 is also the highest score UpdateTime can count: 25 for the time bonus plus 25 for
		// each of the three cheeses.
		bar.maxValue = 100;
		Label("final-text", completion);

		cs_StatusScript results = status.AddComponent<cs_StatusScript>();
		results.firework = Make("Firework", status);
		results.perfPanel = Make("Perfect-Panel", status);
		results.buttonsPanel = Make("Buttons-Panel", status);
		Button("Next Level", results.buttonsPanel, results.nextLevel);
		Button("Retry", results.buttonsPanel, results.resetLevel);
		Button("Level Select", results.buttonsPanel, results.backToMainMenu);
		results.cheeseLack = Make("CheeseLack", status);
		Label("LackCheeseText", results.cheeseLack);
		// These four parts start hidden and are reached through the fields of results; Program
		// checks Perfect-Panel and Buttons-Panel by name, so they are found only once shown.
		foreach (GameObject part in new[] { results.firework, results.perfPanel, results.buttonsPanel, results.cheeseLack }) part.SetActive(false);
		results.panelSFX = Clip("panel");
		results.applauseSFX = Clip("applause");
		results.popSFX = Clip("pop");
		results.tingSFX = Clip("ting");
		results.fireworkSFX = Clip("firework");
	}
}
