using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The trap encounter, the ending and credits, effects and the editor gizmos.</summary>
public class EventTests
{
	/// <summary>
	/// The prefabs made first (dust, nuke, the trap explosion and missile, the white blink) are
	/// what the encounter spawns, which is why the tests can count them by their "(Clone)" names.
	/// The scene objects follow, with the turrets, texts and expressions parented under the trap so
	/// that they can be found through it.
	/// </summary>
	static void TrapPieces()
	{
		GameObject dust = Level.Particles("prefb_Dust"), nuke = Level.Particles("prefb_Nuke");
		GameObject explosion = Level.Prefab("prefb_Event1Explosion");
		Stage1.Box<BoxCollider2D>(explosion, 1, 1, true);
		explosion.AddComponent<cs_Event1MissileExplosion>().nuke = nuke;
		GameObject missile = Level.Prefab("prefb_Event1Missile");
		missile.AddComponent<LineRenderer>();
		missile.AddComponent<Rigidbody2D>();
		Stage1.Box<PolygonCollider2D>(missile, 0.3f, 0.3f, true);
		cs_Event1Missile rocket = missile.AddComponent<cs_Event1Missile>();
		rocket.ExplosionPF = explosion;
		rocket.missileTrail = Stage1.Make("Trail", missile).AddComponent<ParticleSystem>();
		GameObject blink = Level.Prefab("prefb_WhiteBlink");
		blink.AddComponent<SpriteRenderer>();
		blink.AddComponent<cs_WhiteBlink>();

		Stage1.Make("prefb_Event1Target", new Vector3(0, 4.5f, 0), null, "EventTarget");
		GameObject cage = Stage1.Make("prefb_Cage", new Vector3(0, -3, 0));
		cage.AddComponent<cs_TrapCage>().dust = dust;
		GameObject dialogue = Stage1.Make("Event-Dialogue");
		cs_EventDialogue talk = dialogue.AddComponent<cs_EventDialogue>();
		talk.theText = Stage1.Label("Event-Line", dialogue).gameObject;
		talk.PanelImage = Stage1.Make("Event-Portrait", dialogue);
		talk.PanelImage.AddComponent<Image>();
		talk.sprites = new[] { Stage1.Art("portrait Ched"), Stage1.Art("portrait orb"), Stage1.Art("portrait boss") };
		// The dialogue starts inactive, so the encounter test can wait for it to turn up through
		// GameObject.Find as the sign that the encounter has switched it on.
		dialogue.SetActive(false);

		GameObject trap = Stage1.Make("prefb_Event1Trigger", new Vector3(0, -3.5f, 0));
		Stage1.Box<PolygonCollider2D>(trap, 1, 0.5f, true);
		trap.AddComponent<Animator>();
		cs_Event1Trigger encounter = trap.AddComponent<cs_Event1Trigger>();
		encounter.ambienceSound = Stage1.Clip("silentAmb", 60);
		encounter.bossBGM = Stage1.Clip("Boss", 60);
		encounter.nuke = nuke;
		encounter.blink = blink;
		encounter.cage = cage;
		encounter.door = Stage1.Make("prefb_TrapDoor", new Vector3(-6, -3, 0));
		encounter.eventDialogue = dialogue;
		encounter.expressions = Stage1.Make("prefb_Expressions", trap);
		encounter.expressions.SetActive(false);
		// Turret IDs 1 to 4 run left to right at x −4.5 to 4.5, and the attack order asserted in
		// the encounter test is written in these IDs.
		float[] xs = { -4.5f, -1.5f, 1.5f, 4.5f };
		for (int i = 0; i < 4; i++)
		{
			GameObject turret = Stage1.Make("prefb_Event1Turret", new Vector3(xs[i], 3, 0), trap);
			turret.AddComponent<SpriteRenderer>();
			Stage1.Make("Rocket", turret).AddComponent<Animator>();
			cs_Event1MissileTurret gun = turret.AddComponent<cs_Event1MissileTurret>();
			gun.ID = i + 1;
			gun.homingMissilePF = missile;
			gun.dust = dust;
		}
		GameObject eventText = Stage1.Make("Event-Text", trap);
		eventText.AddComponent<GUIText>().text = "DANGER AHEAD";
		eventText.AddComponent<cs_AutoType>();
		GameObject warning = Stage1.Make("Warning-Text", trap);
		warning.AddComponent<GUIText>().text = "WARNING";
		warning.AddComponent<cs_WarningText>().eventText = eventText.GetComponent<GUIText>();
		warning.SetActive(false);
		eventText.SetActive(false);
	}

	/// <summary>
	/// Each pass waits for the current line to finish typing, then clicks once to go on, and the
	/// loop stops when the dialogue reports it has ended. The wait's result is not checked, so a
	/// line still typing after the limit is clicked anyway.
	/// </summary>
	static void ClickThroughEvent(cs_EventDialogue talk)
	{
		while (!talk.ended)
		{
			Play.Until(() => !talk.typing, 2);
			Engine.Click();
		}
	}

	[Fact]
	public void TrapEncounterRunsItsCourseAndReleasesThePlayer()
	{
		Level.Awake("sn_Stage10", TrapPieces);
		GameObject trap = GameObject.Find("prefb_Event1Trigger"), cage = GameObject.Find("prefb_Cage");
		cs_Event1MissileTurret[] turrets = trap.GetComponentsInChildren<cs_Event1MissileTurret>();
		// Just after waking, the cage is expected at y 12 and every turret at 18. Each is 15 above
		// where TrapPieces put it, and the quiet ambience is playing.
		Assert.Equal(12, cage.transform.position.y, 3);
		Assert.All(turrets, t => Assert.Equal(18, t.transform.position.y, 3));
		Assert.NotNull(GameObject.Find("Audio: silentAmb"));

		Play.Lead(new Vector3(0, -2.4f, 0));
		Engine.Point(new Vector3(0, -3.5f, 0));
		Assert.True(Play.Until(() => Play.Player.state == cs_Player.State.Event1, 1));
		Engine.Point(new Vector3(6.5f, -4.5f, 0));
		Assert.False(trap.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(Play.Until(() => GameObject.Find("Event-Dialogue") != null, 3));
		// By the time the dialogue appears, the player stands within 0.1 of (0, −3.2). The cage
		// and turrets are back at their built heights, five dust clones exist and the boss music
		// has replaced the ambience.
		Assert.True((Play.Player.transform.position - new Vector3(0, -3.2f, 0)).magnitude <= 0.1f);
		Assert.Equal(-3, cage.transform.position.y);
		Assert.All(turrets, t => Assert.Equal(3, t.transform.position.y));
		Assert.Equal(5, Level.Count("prefb_Dust(Clone)"));
		Assert.Null(GameObject.Find("Audio: silentAmb"));
		Assert.NotNull(GameObject.Find("Audio: Boss"));

		cs_EventDialogue talk = GameObject.Find("Event-Dialogue").GetComponent<cs_EventDialogue>();
		Engine.Step();
		Play.Until(() => !talk.typing, 2);
		Assert.Equal("A trap!", Play.Plain(Play.Text("Event-Line")));
		Assert.Equal("portrait boss", GameObject.Find("Event-Portrait").GetComponent<Image>().sprite.name);
		ClickThroughEvent(talk);

		HashSet<GameObject> missiles = new HashSet<GameObject>();
		List<string> attacking = new List<string> { "" };
		bool shaken = false;
		Vector3 camera = Camera.main.transform.position;
		Assert.True(Play.Until(() =>
		{
			foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) if (go.name == "Event1Miss") missiles.Add(go);
			// The history starts with the empty string, which is what the join gives when no
			// turret attacks, so only changes are logged after it. Destroyed turrets drop out
			// through the t check, and the IDs of those attacking are joined in array order, for
			// example "2 3" when the middle pair fire together.
			string now = string.Join(" ", turrets.Where(t => t && t.aiMBotState == cs_Event1MissileTurret.AimBotState.Attack).Select(t => t.ID));
			if (now != attacking[attacking.Count - 1]) attacking.Add(now);
			shaken |= GameObject.Find("prefb_WhiteBlink(Clone)") != null && Camera.main.transform.position != camera;
			// The wait ends once the dialogue is back and the first turret no longer exists.
			return GameObject.Find("Event-Dialogue") != null && !turrets[0];
		}, 120));
		// There are five waves with an idle gap after each: turret 1, turret 4, turrets 2 and 3,
		// turrets 1 and 4, then all four.
		Assert.Equal(new[] { "", "1", "", "4", "", "2 3", "", "1 4", "", "1 2 3 4", "" }, attacking);
		// The set counts each missile object once, however many frames it lives, and any total
		// from 140 to 143 is accepted.
		Assert.InRange(missiles.Count, 140, 143);
		Assert.True(shaken);
		Assert.Equal(4, Level.Count("prefb_Nuke(Clone)"));
		Assert.False(cage || GameObject.Find("prefb_TrapDoor") || GameObject.Find("prefb_Expressions"));
		Assert.Null(GameObject.Find("Audio: Boss"));
		Assert.Equal(cs_Player.State.Event1, Play.Player.state);

		// After the barrage a closing line plays. Clicking through it returns the player to Idle,
		// removes the dialogue and brings back the level theme.
		Play.Until(() => !talk.typing, 3);
		Assert.Equal("We made it.", Play.Plain(Play.Text("Event-Line")));
		ClickThroughEvent(talk);
		Engine.Step();
		Assert.Equal(cs_Player.State.Idle, Play.Player.state);
		Assert.Null(GameObject.Find("Event-Dialogue"));
		Assert.Equal("level theme", GameObject.Find("Audio: BGM").GetComponent<AudioSource>().clip.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WarningTextBlinksTypesItsEventTextAndStartsTheTurrets()
	{
		Level.Awake("sn_Stage10", TrapPieces);
		GameObject trap = GameObject.Find("prefb_Event1Trigger");
		GameObject warning = trap.transform.FindChild("Warning-Text").gameObject, eventText = trap.transform.FindChild("Event-Text").gameObject;
		GameObject.Find("prefb_Event1Target").SetActive(false);
		warning.SetActive(true);
		eventText.SetActive(true);
		// One step in, the event text is expected to be empty, because its "DANGER AHEAD" is typed
		// out again from nothing.
		Engine.Step();
		Assert.Equal("", eventText.GetComponent<GUIText>().text);
		List<float> alpha = new List<float>();
		// Sampling the warning's alpha over 150 frames must catch it both above 0.9 and below 0.1,
		// so the warning blinks rather than holding one level.
		for (int i = 0; i < 150; i++)
		{
			Engine.Step();
			alpha.Add(warning.GetComponent<GUIText>().material.color.a);
		}
		Assert.True(alpha.Max() > 0.9f && alpha.Min() < 0.1f);
		// The text is fully typed 1.3 s later. 2.4 s after that both texts are gone, every turret
		// under the trap attacks, and a missile is out within another second.
		Engine.Run(1.3f);
		Assert.Equal("DANGER AHEAD", eventText.GetComponent<GUIText>().text);
		Engine.Run(2.4f);
		Assert.False(warning || eventText);
		Assert.All(trap.GetComponentsInChildren<cs_Event1MissileTurret>(), t => Assert.Equal(cs_Event1MissileTurret.AimBotState.Attack, t.aiMBotState));
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("Event1Miss"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// This builds only what the named scene needs: the ending picture and its hidden line panel
	/// for sn_EndGame, and the credits roll for Credits. The menu pieces from MenuTests.Build are
	/// then added for any scene.
	/// </summary>
	static void Ending(string scene)
	{
		if (scene == "sn_EndGame")
		{
			GameObject panel = Stage1.Make("Ending-Panel");
			cs_EndGameDialogue lines = panel.AddComponent<cs_EndGameDialogue>();
			lines.theText = Stage1.Label("Ending-Line", panel).gameObject;
			panel.SetActive(false);
			GameObject picture = Stage1.Make("Ending-Picture");
			picture.AddComponent<SpriteRenderer>();
			picture.AddComponent<cs_EndGame>().DialoguePanel = panel;
		}
		if (scene == "Credits")
		{
			Stage1.Make("Canvas", new Vector3(0, 300, 0));
			GameObject roll = Stage1.Make("Credits");
			cs_CreditsController credits = roll.AddComponent<cs_CreditsController>();
			credits.tRole = Level.Prefab("Role").AddComponent<Text>();
			credits.tName = Level.Prefab("Name").AddComponent<Text>();
			credits.tThanks = Level.Prefab("Thanks").AddComponent<Text>();
			credits.logo = Level.Prefab("Logo").AddComponent<Image>();
			credits.strProfs = new[] { "Design", "Art" };
			credits.strNames = new[] { "A. Maker", "B. Painter" };
			credits.strThanks = new[] { "Our families", "Our teachers" };
			roll.AddComponent<cs_CreditsScreen>();
		}
		MenuTests.Build(scene);
	}

	[Fact]
	public void EndingFadesInPlaysItsLinesAndRollsTheCredits()
	{
		Engine.Start(Scenes.List, Ending, "sn_EndGame");
		SpriteRenderer picture = GameObject.Find("Ending-Picture").GetComponent<SpriteRenderer>();
		Engine.Step();
		Assert.True(picture.color.r < 0.1f);
		Assert.True(Play.Until(() => GameObject.Find("Ending-Panel") != null, 5));
		Assert.Equal(Color.white, picture.color);
		cs_EndGameDialogue lines = GameObject.Find("Ending-Panel").GetComponent<cs_EndGameDialogue>();
		Engine.Step();
		Play.Until(() => !lines.typing, 2);
		Assert.Equal("<color=green>H</color>", Play.Text("Ending-Line").Substring(0, 22));
		// Here the click comes first and the wait second, the reverse of ClickThroughEvent, so the
		// final line has been waited on by the time ended turns true.
		while (!lines.ended)
		{
			Engine.Click();
			Play.Until(() => !lines.typing, 2);
		}
		Assert.Equal("The end.", Play.Plain(lines.theText.GetComponent<Text>().text));
		Assert.True(Play.Until(() => Application.loadedLevelName == "Credits", 10));

		Engine.Step(2);
		Text[] texts = GameObject.Find("Canvas").GetComponentsInChildren<Text>();
		// After two steps the six texts sit under the Canvas in the order roles, names, thanks.
		// Their colours are checked for the first name (green), the second name (white) and the
		// first thanks (magenta).
		Assert.Equal(new[] { "Design", "Art", "A. Maker", "B. Painter", "Our families", "Our teachers" }, texts.Select(t => t.text));
		Assert.Equal(Color.green, texts[2].color);
		Assert.Equal(Color.white, texts[3].color);
		Assert.Equal(Color.magenta, texts[4].color);
		float y = texts[0].transform.position.y;
		Engine.Step(10);
		// Ten steps lift the first text by 8, so the roll climbs 0.8 per step.
		Assert.Equal(y + 8, texts[0].transform.position.y, 3);
		Engine.Run(26.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Engine.Run(0.6f);
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);

		Engine.Start(Scenes.List, Ending, "sn_EndGame");
		Engine.Run(0.2f);
		Engine.Tap(KeyCode.Escape);
		Assert.True(Play.Until(() => Application.loadedLevelName == "Credits", 5));
		Engine.Step();
		Engine.Tap(KeyCode.Escape);
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The scene name is ignored, so every scene gets the same camera with shake, fader,
	/// sorting-layer objects, a label tracking "Labelled" at (2.5, 0, 0) with a (0, 1, 0) offset, a
	/// red grid and a three-point blue path.
	/// </summary>
	static void Effects(string scene)
	{
		GameObject cam = Stage1.Make("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<cs_CameraShake>();
		Stage1.Make("Fader").AddComponent<SpriteRenderer>().gameObject.AddComponent<FADERBEHAVIOUR>();
		GameObject canvas = Stage1.Make("Canvas");
		canvas.AddComponent<Canvas>();
		cs_SortingLayer ui = canvas.AddComponent<cs_SortingLayer>();
		ui.layerName = "UI";
		GameObject sparks = Stage1.Make("Sparks");
		sparks.AddComponent<ParticleSystem>();
		sparks.AddComponent<Renderer>();
		cs_SortingLayer effects = sparks.AddComponent<cs_SortingLayer>();
		effects.layerName = "Effects";
		effects.type = cs_SortingLayer.Typing.partSystem;
		GameObject label = Stage1.Make("Label");
		label.AddComponent<GUIText>();
		cs_ObjectLabel tag = label.AddComponent<cs_ObjectLabel>();
		tag.target = Stage1.Make("Labelled", new Vector3(2.5f, 0, 0)).transform;
		tag.offset = new Vector3(0, 1, 0);

		GameObject grid = Stage1.Make("Grid");
		grid.AddComponent<Grid>().color = Color.red;
		grid.GetComponent<Grid>().tileSet = ScriptableObject.CreateInstance<TileSet>();
		cs_PathDefinition path = Stage1.Make("Path").AddComponent<cs_PathDefinition>();
		path.lineColor = cs_PathDefinition.lineColors.blue;
		path.points = new[] { Stage1.Make("P0", new Vector3(0, 0, 0)).transform, Stage1.Make("P1", new Vector3(1, 1, 0)).transform, Stage1.Make("P2", new Vector3(2, 0, 0)).transform };
	}

	[Fact]
	public void ShakeFadeSortingLayersAndLabel()
	{
		Engine.Start(Scenes.List, Effects, "Credits");
		Engine.Step();
		Assert.Equal("UI", GameObject.Find("Canvas").GetComponent<Canvas>().sortingLayerName);
		Assert.Equal("Effects", GameObject.Find("Sparks").GetComponent<Renderer>().sortingLayerName);
		// The label is expected at target plus offset, (2.5, 1), in viewport terms, with z the 10
		// units from the camera. This fits a view 10 units high and 1024/768 times as wide: 0.5 +
		// 2.5 / 13.33 = 0.6875 and 0.5 + 1 / 10 = 0.6.
		Assert.Equal(new Vector3(0.6875f, 0.6f, 10), GameObject.Find("Label").transform.position);

		Material fade = GameObject.Find("Fader").GetComponent<SpriteRenderer>().material;
		// The fader reads 0.99 after one step and 0 after 99 more, so it loses 0.01 per step.
		// Later it climbs again, by 0.1 over ten steps.
		Assert.Equal(0.99f, fade.color.a, 3);
		Engine.Step(99);
		Assert.InRange(fade.color.a, -0.001f, 0.001f);
		Engine.Run(1.5f);
		float a = fade.color.a;
		Engine.Step(10);
		Assert.Equal(a + 0.1f, fade.color.a, 3);

		Transform cam = Camera.main.transform;
		cam.position = new Vector3(20, 10, -10);
		cam.GetComponent<cs_CameraShake>().screenShake();
		Engine.Step();
		Assert.NotEqual(new Vector3(20, 10, -10), cam.position);
		Assert.Equal(-10, cam.position.z);
		// The shake must move the camera in x or y but keep z at −10. It must stay within 3 units
		// of its start on both axes throughout the wait and end exactly where it began.
		Assert.False(Play.Until(() => Mathf.Abs(cam.position.x - 20) > 3 || Mathf.Abs(cam.position.y - 10) > 3, 2.1f));
		Assert.Equal(new Vector3(20, 10, -10), cam.position);
	}

	[Fact]
	public void GridAndPathGizmos()
	{
		Engine.Start(Scenes.List, Effects, "Credits");
		Camera.main.transform.position = new Vector3(0, 50, -10);
		Engine.Step();
		List<KeyValuePair<Vector3, Vector3>> lines = Gizmos.lines;
		// With the camera at y 50, the grid lines fall every 32 units. First come five horizontal
		// lines at y −32 to 96, each level end to end, then five vertical lines at x −64 to 64,
		// all red.
		Assert.Equal(new float[] { -32, 0, 32, 64, 96 }, lines.Take(5).Select(l => l.Key.y));
		Assert.All(lines.Take(5), l => Assert.Equal(l.Key.y, l.Value.y));
		Assert.Equal(new float[] { -64, -32, 0, 32, 64 }, lines.Skip(5).Take(5).Select(l => l.Key.x));
		Assert.All(Gizmos.colors.Take(10), c => Assert.Equal(Color.red, c));
		// Index 11 is the path's P1 to P2 segment in blue, and twelve lines are drawn in all.
		Assert.Equal(new Vector3(1, 1, 0), lines[11].Key);
		Assert.Equal(new Vector3(2, 0, 0), lines[11].Value);
		Assert.Equal(Color.blue, Gizmos.colors[11]);
		Assert.Equal(12, lines.Count);
	}
}
