/*
 * Builds small scenes out of level pieces and replay levels, then drives the engine with simulated
 * time, clicks, key taps, pointing and player leads, and asserts on positions, component flags,
 * object counts and time scale. Each scene builder, such as Replay, BubblePieces or CratePieces,
 * is passed to Play.Begin or Level.Awake, which call it while the scene loads. Several tests set
 * static cs_Gamecontroller flags before running time. Every test ends by asserting that
 * Engine.errors is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Replay levels, detectors and the level's pieces.</summary>
public class PieceTests
{
	/// <summary>
	/// Creates an object through Stage1.Make, optionally parented, and gives it a width by height
	/// BoxCollider2D that is a trigger or solid. The object is returned so callers can chain
	/// AddComponent on it.
	/// </summary>
	public static GameObject Piece(string name, Vector3 at, float width, float height, bool trigger, GameObject parent = null)
	{
		GameObject go = Stage1.Make(name, at, parent);
		Stage1.Box<BoxCollider2D>(go, width, height, trigger);
		return go;
	}

	/// <summary>
	/// Reads Play.Player on every access, so after a scene reload it refers to the current player.
	/// </summary>
	static Transform Player { get { return Play.Player.transform; } }

	/// <summary>
	/// Scene builder for Play.Begin. Any scene whose name does not start with "sn_Auto" is handed
	/// to MenuTests.Build. Replay scenes get the normal level plus a replay overlay with a hidden
	/// confirm panel and two buttons, a three-point path for the orb, and auto mode on the orb,
	/// player and exit bar.
	/// </summary>
	static void Replay(string scene)
	{
		if (!scene.StartsWith("sn_Auto"))
		{
			MenuTests.Build(scene);
			return;
		}
		Stage1.Level();
		GameObject confirm = Stage1.Make("Replay-Confirm");
		cs_ReplayOverlay overlay = Stage1.Make("Prefb_AutoOverlay").AddComponent<cs_ReplayOverlay>();
		overlay.replayConfirm = confirm;
		Stage1.Button("Restart Replay", confirm, overlay.RestartAutoplay);
		Stage1.Button("Back To Level", confirm, overlay.BackToLevel);
		// The panel starts hidden; the test expects it to appear only after a click or when the
		// exit window opens.
		confirm.SetActive(false);
		GameObject path = Stage1.Make("Replay-Path");
		cs_PathDefinition route = path.AddComponent<cs_PathDefinition>();
		// The points sit at x = -4, 0 and 6.5 with speed 2 on each. The test expects the orb at x
		// ≈ -2 one second after waking, which matches -4 + 2 × 1.
		route.points = new[] { Stage1.Make("P0", new Vector3(-4, 0, 0), path).transform, Stage1.Make("P1", Vector3.zero, path).transform, Stage1.Make("P2", new Vector3(6.5f, 0, 0), path).transform };
		route.speed = new[] { 2f, 2f, 2f };
		GameObject orb = GameObject.Find("prefb_LightOrb");
		orb.GetComponent<cs_LightOrb>().autoPlay = true;
		orb.AddComponent<cs_Autoplay>().path = route;
		GameObject.Find("prefb_Player").GetComponent<cs_Player>().autoPlay = true;
		GameObject.Find("prefb_ExitBar").GetComponent<cs_ExitDoorBehaviour>().isAuto = true;
		while (GameObject.Find("prefb_Cheese") != null) GameObject.Find("prefb_Cheese").SetActive(false);
	}

	/// <summary>
	/// Replays sn_Auto1 three times: it restarts from the confirm box, goes back to sn_Stage1, and
	/// finally runs with an anti-clockwise path. Each run checks that the orb reaches x ≈ -2 one
	/// second after waking.
	/// </summary>
	[Fact]
	public void ReplayOrbWalksItsPathAndTheReplayBoxOpens()
	{
		// Dialogue is turned off and the level is set to 3 before time runs, so the intro ends
		// within 3.3 seconds.
		Play.Begin("sn_Auto1", Replay);
		cs_Gamecontroller.dialogue = false;
		cs_Gamecontroller.currentLevel = 3;
		Engine.Run(3.3f);
		Play.Wake();
		Assert.True(cs_Gamecontroller.introEnded);
		Transform orb = GameObject.FindWithTag("LightOrb").transform;
		Engine.Run(1);
		Assert.InRange(orb.position.x, -2.1f, -1.9f);
		// During a replay no HUD panel exists and the player stays in Follow state.
		Assert.Null(GameObject.Find("HUD-Panel"));
		Assert.Equal(cs_Player.State.Follow, Play.Player.state);

		// A click shows the confirm box. The box is hidden by hand here so that its reappearance
		// can be credited to the exit window, which opens once time scale reaches 0.
		Engine.Click(1);
		Assert.NotNull(GameObject.Find("Replay-Confirm"));
		GameObject.Find("Replay-Confirm").SetActive(false);
		Assert.True(Play.Until(() => Time.timeScale == 0, 10));
		Engine.Step();
		Assert.True(GameObject.Find("prefb_ExitBar").GetComponent<cs_ExitDoorBehaviour>().windowActive);
		Assert.NotNull(GameObject.Find("Replay-Confirm"));

		// One step after Restart Replay, the old orb is destroyed (Unity's bool check is false on
		// it), sn_Auto1 is loaded again and introEnded has been reset.
		GameObject.Find("Restart Replay").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.False(orb);
		Assert.Equal("sn_Auto1", Application.loadedLevelName);
		Assert.False(cs_Gamecontroller.introEnded);
		Engine.Run(3.3f);
		Play.Wake();
		orb = GameObject.FindWithTag("LightOrb").transform;
		Engine.Run(1);
		Assert.InRange(orb.position.x, -2.1f, -1.9f);
		Assert.True(Play.Until(() => Time.timeScale == 0, 10));
		Engine.Step();
		// Back To Level needs two steps before sn_Stage1 is the loaded level, and the HUD then
		// appears within one second.
		GameObject.Find("Back To Level").GetComponent<Button>().onClick.Invoke();
		Engine.Step(2);
		Assert.Equal("sn_Stage1", Application.loadedLevelName);
		Play.Wake();
		Assert.True(Play.Until(() => GameObject.Find("HUD-Panel") != null, 1));

		Play.Begin("sn_Auto1", scene =>
		{
			Replay(scene);
			// The name check is needed because this lambda also runs for non-replay scenes, which
			// have no Replay-Path.
			if (scene == "sn_Auto1") GameObject.Find("Replay-Path").GetComponent<cs_PathDefinition>().antiClockwise = true;
		});
		cs_Gamecontroller.dialogue = false;
		Engine.Run(3.3f);
		Play.Wake();
		Engine.Run(1);
		Assert.InRange(GameObject.FindWithTag("LightOrb").transform.position.x, -2.1f, -1.9f);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Clicks toggle a detector's open state, and the pause menu blocks this. Pointing at an open
	/// detector then sends cyan pings that grow, fade, repeat and are destroyed.
	/// </summary>
	[Fact]
	public void DetectorsToggleOpenAndPingTheOrb()
	{
		Play.Begin();
		Play.ThroughDialogue((line, portrait) => { });
		cs_Detector detector = GameObject.FindGameObjectsWithTag("Detector")[0].GetComponent<cs_Detector>();
		// This only waits, for up to a second, and does not assert; the click that follows is what
		// must activate the detector.
		Play.Until(() => detector.activate, 1);
		Engine.Click(1);
		Assert.True(detector.activate);
		Play.Until(() => GameObject.Find("Text-Panel") != null, 3);
		Play.Wake();
		// After the dialogue text panel and a wake, the detector must close and unlock within a
		// second, and it shrinks to zero scale by 0.5 s.
		Assert.True(Play.Until(() => !detector.activate && !detector.mouseLocked, 1));
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, detector.transform.localScale);

		// While paused, a click does nothing. After Resume, a click opens the detector to scale 2
		// with its Swirl animator set active.
		Engine.Tap(KeyCode.Escape);
		Engine.Click(1);
		Assert.False(detector.activate);
		GameObject.Find("Resume").GetComponent<Button>().onClick.Invoke();
		Engine.Click(1);
		Assert.True(detector.activate);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(2, 2, 2), detector.transform.localScale);
		Assert.True(detector.transform.FindChild("Swirl").GetComponent<Animator>().GetBool("isActive"));

		Engine.Point(detector.transform.position);
		Assert.True(Play.Until(() => GameObject.Find("Ping") != null, 0.1f));
		GameObject ping = GameObject.Find("Ping");
		Assert.Equal(Color.cyan, ping.GetComponent<SpriteRenderer>().material.color);
		// Ping timing: at 0.38 s it is past half scale and still fully opaque, and by 0.5 s it is
		// fading. A second ping exists by 0.7 s, and the first one is gone by 0.85 s.
		Engine.Run(0.38f);
		Assert.True(ping.transform.localScale.x > 0.5f);
		Assert.Equal(1, ping.GetComponent<SpriteRenderer>().material.color.a);
		Engine.Run(0.12f);
		Assert.True(ping.GetComponent<SpriteRenderer>().material.color.a < 1);
		Assert.Equal(1, Level.Count("Ping"));
		Engine.Run(0.2f);
		Assert.Equal(2, Level.Count("Ping"));
		Engine.Run(0.15f);
		Assert.False(ping);

		Engine.Click(1);
		Engine.Run(0.5f);
		Assert.False(detector.activate);
		Assert.Equal(Vector3.zero, detector.transform.localScale);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Adds a bubble prefab template and two spawners: the first at (-6.5, -3) launches Right, the
	/// second at (3, -3.5) launches Up. It also adds a bubble platform at (-5, -1.5), a spike at
	/// (0.5, -3) and the mines.
	/// </summary>
	static void BubblePieces()
	{
		GameObject bubble = Level.Prefab("prefb_Bubble", "Bubble");
		bubble.AddComponent<SpriteRenderer>();
		Stage1.Box<BoxCollider2D>(bubble, 1, 1, true);
		bubble.AddComponent<Rigidbody2D>();
		bubble.AddComponent<cs_Bubble>();
		Vector3[] spawners = { new Vector3(-6.5f, -3, 0), new Vector3(3, -3.5f, 0) };
		for (int i = 0; i < 2; i++)
		{
			GameObject spawner = Piece("prefb_BubbleSpawner", spawners[i], 1, 1, true);
			spawner.AddComponent<Animator>();
			cs_BubbleSpawner launcher = spawner.AddComponent<cs_BubbleSpawner>();
			launcher.bubble = bubble;
			launcher.currentDirection = i == 0 ? cs_BubbleSpawner.direction.Right : cs_BubbleSpawner.direction.Up;
		}
		Piece("prefb_BubblePlatform", new Vector3(-5, -1.5f, 0), 1, 0.5f, true).AddComponent<cs_BubblePlatform>().bubble = bubble;
		Piece("prefb_Spike", new Vector3(0.5f, -3, 0), 0.5f, 0.5f, true);
		MinePieces();
	}

	/// <summary>
	/// Public so other scene builders can reuse it. Adds a solid 4 by 4 blast prefab and two
	/// trigger mines at (5.5, -2.5) and (3.5, -4.5) that refer to it.
	/// </summary>
	public static void MinePieces()
	{
		GameObject blast = Level.Prefab("prefb_MineBlast");
		Stage1.Box<BoxCollider2D>(blast, 4, 4, false);
		blast.AddComponent<Rigidbody2D>();
		foreach (Vector3 at in new[] { new Vector3(5.5f, -2.5f, 0), new Vector3(3.5f, -4.5f, 0) })
			Piece("prefb_Mine", at, 0.5f, 0.5f, true).AddComponent<cs_Mines>().explosionRangePF = blast;
	}

	/// <summary>
	/// After one step there is one bubble per spawner, and the first found moves right at 1.5.
	/// After 3.1 s the count has doubled to four.
	/// </summary>
	[Fact]
	public void BubblesLaunchShieldGrowAndPop()
	{
		Level.Awake("sn_Stage1", BubblePieces);
		Engine.Step();
		GameObject launched = GameObject.Find("Bubble");
		Assert.Equal(new Vector2(1.5f, 0), launched.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(2, Level.Count("Bubble"));
		Engine.Run(3.1f);
		Assert.Equal(4, Level.Count("Bubble"));

		// Touching the platform gives a green shield, which reaches scale ≈ 1 within 1.5 s and
		// follows the player's position.
		Play.Lead(new Vector3(-5, -1.5f, 0));
		Assert.True(Play.Until(() => GameObject.Find("BubbleOnPlayer") != null, 1));
		Transform shield = GameObject.Find("BubbleOnPlayer").transform;
		Assert.Equal(Color.green, shield.GetComponent<SpriteRenderer>().color);
		Assert.True(Play.Player.hasBubble);
		Engine.Run(1.5f);
		Assert.InRange(shield.localScale.x, 0.99f, 1f);
		Assert.Equal(Player.position, shield.position);

		// Away from the platform the shield grows to 2, then to 4, and then stops: it stays at or
		// below 4.1 for another 3.5 s.
		Play.Lead(new Vector3(-3, -3, 0));
		Assert.True(Play.Until(() => shield.localScale.x > 1.9f, 5));
		Assert.InRange(shield.localScale.x, 1.98f, 2f);
		Assert.True(Play.Until(() => shield.localScale.x > 3.9f, 5));
		Assert.InRange(shield.localScale.x, 3.96f, 4f);
		Assert.False(Play.Until(() => shield.localScale.x > 4.1f, 3.5f));

		// The spike destroys the shield in one step and clears hasBubble.
		Play.Lead(new Vector3(0.5f, -3, 0));
		Engine.Step();
		Assert.False(shield);
		Assert.False(Play.Player.hasBubble);

		// The Up spawner shields the player again within 3.5 s. With that shield, touching a mine
		// neither kills the player nor removes either mine.
		Play.Lead(new Vector3(3, -3.5f, 0));
		Assert.True(Play.Until(() => GameObject.Find("BubbleOnPlayer") != null, 3.5f));
		Play.Lead(new Vector3(5.5f, -2.5f, 0));
		Engine.Step(2);
		Assert.NotEqual(cs_Player.State.Die, Play.Player.state);
		Assert.Equal(2, Level.Count("prefb_Mine"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Builds a switch door: the door has a solid bar child and a trigger switch child. It also
	/// builds a trigger door that starts Locked, with a trigger button as its child. Each gets a
	/// named clip so its plays can be counted.
	/// </summary>
	static void DoorPieces()
	{
		GameObject door = Stage1.Make("prefb_Door", new Vector3(-3, -3, 0));
		door.AddComponent<Animator>();
		door.AddComponent<cs_Door>().unlockSfx = Stage1.Clip("unlock", 5);
		Stage1.Box<PolygonCollider2D>(Stage1.Make("Door-Bar", new Vector3(-3, -4, 0), door), 1, 0.5f, false);
		GameObject flip = Stage1.Make("prefb_Switch", new Vector3(-3, -2, 0), door);
		Stage1.Box<PolygonCollider2D>(flip, 0.6f, 0.6f, true);
		flip.AddComponent<Animator>();
		flip.AddComponent<cs_InteractableSwitch>().buttonSfx = Stage1.Clip("switch", 5);

		GameObject triggerDoor = Piece("prefb_TriggerDoor", new Vector3(2, -4, 0), 1, 0.5f, false);
		triggerDoor.AddComponent<Animator>().SetBool("Locked", true);
		triggerDoor.AddComponent<cs_TriggerDoor>().unlockSfx = Stage1.Clip("door", 5);
		GameObject button = Piece("prefb_TriggerButton", new Vector3(2, -2.5f, 0), 0.6f, 0.6f, true, triggerDoor);
		button.AddComponent<SpriteRenderer>();
		button.AddComponent<Animator>();
		button.AddComponent<cs_TriggerDoor_Trigger>().buttonSfx = Stage1.Clip("button", 5);
	}

	[Fact]
	public void SwitchOpensItsDoorOnceAndTheTriggerButtonEveryTouch()
	{
		Level.Awake("sn_Stage1", DoorPieces);
		// The switch unlocks the door, disables the bar and plays each sound once. Stepping off
		// and back does not press it again.
		Play.Lead(new Vector3(-3, -2, 0));
		Assert.True(GameObject.Find("prefb_Door").GetComponent<Animator>().GetBool("unLocked"));
		Assert.False(GameObject.Find("Door-Bar").GetComponent<PolygonCollider2D>().enabled);
		Assert.True(GameObject.Find("prefb_Switch").GetComponent<Animator>().GetBool("Pressed"));
		Assert.Equal(1, Level.Count("Audio: switch"));
		Assert.Equal(1, Level.Count("Audio: unlock"));
		Play.Lead(new Vector3(-3, -1, 0));
		Play.Lead(new Vector3(-3, -2, 0));
		Assert.Equal(1, Level.Count("Audio: switch"));

		// The button disables the door's collider, clears Locked and greys itself. Each new touch
		// plays the button sound again, but the door sound plays only once.
		Play.Lead(new Vector3(2, -2.5f, 0));
		GameObject door = GameObject.Find("prefb_TriggerDoor");
		Assert.False(door.GetComponent<BoxCollider2D>().enabled);
		Assert.False(door.GetComponent<Animator>().GetBool("Locked"));
		Assert.Equal(Color.grey, GameObject.Find("prefb_TriggerButton").GetComponent<SpriteRenderer>().color);
		Assert.Equal(1, Level.Count("Audio: door"));
		Assert.Equal(1, Level.Count("Audio: button"));
		Play.Lead(new Vector3(2, -1.2f, 0));
		Play.Lead(new Vector3(2, -2.5f, 0));
		Assert.Equal(2, Level.Count("Audio: button"));
		Assert.Equal(1, Level.Count("Audio: door"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Shares one explosion particle prefab between two crates and a barrel. The fragment prefab
	/// holds two children at x = ±0.3, and each child's explosionForce points at itself. The barrel
	/// respawns after 2 and has a Cube 3D collider, hidden frags, a disabled 3 by 3 CollisionRadius
	/// trigger and a hidden spawn child.
	/// </summary>
	static void CratePieces()
	{
		GameObject explosion = Level.Particles("prefb_Explosion");
		GameObject fragments = Level.Prefab("prefb_CrateFragments");
		fragments.AddComponent<cs_CratePare>();
		foreach (float x in new[] { -0.3f, 0.3f })
		{
			GameObject piece = Stage1.Make("Fragment", new Vector3(x, 0.2f, 0), fragments);
			piece.AddComponent<Rigidbody2D>();
			piece.AddComponent<cs_CrateFragments>().explosionForce = piece;
			Stage1.Box<BoxCollider2D>(piece, 0.2f, 0.2f, true);
		}
		foreach (Vector3 at in new[] { new Vector3(-3, -3, 0), new Vector3(-5, -4, 0) })
		{
			cs_CrateBreak crate = Piece("prefb_Crate", at, 1, 1, false).AddComponent<cs_CrateBreak>();
			crate.crateFragments = fragments;
			crate.goMissileExplosion = explosion;
		}

		GameObject barrel = Stage1.Make("prefb_Barrel", new Vector3(3, -3, 0));
		Stage1.Box<PolygonCollider2D>(barrel, 1, 1, false);
		barrel.AddComponent<SpriteRenderer>();
		cs_ExposiveBarrel drum = barrel.AddComponent<cs_ExposiveBarrel>();
		drum.barrelERespawnTimer = 2;
		drum.goMissileExplosion = explosion;
		drum.goNukeExplosion = explosion;
		Stage1.Make("Cube", barrel).AddComponent<BoxCollider>();
		Stage1.Make("EBarrelFrags", barrel).SetActive(false);
		Piece("CollisionRadius", barrel.transform.position, 3, 3, true, barrel).GetComponent<BoxCollider2D>().enabled = false;
		Stage1.Make("prefb_BarrelSpawn", barrel).SetActive(false);
	}

	/// <summary>
	/// Public so other tests can shoot. Makes a solid 0.4 by 0.2 object tagged Missile with a
	/// Rigidbody2D moving at the given velocity.
	/// </summary>
	public static void Fire(Vector3 from, Vector2 velocity)
	{
		GameObject missile = Piece("Missile", from, 0.4f, 0.2f, false);
		missile.tag = "Missile";
		missile.AddComponent<Rigidbody2D>().velocity = velocity;
	}

	[Fact]
	public void MissilesAndTheLKeyBreakCratesAndBlowBarrels()
	{
		Level.Awake("sn_Stage1", CratePieces);
		// A missile from x = -1.5 moving left hits the crate at -3. The crate breaks into
		// fragments, the missile is removed, one crate remains and an explosion clone appears.
		Fire(new Vector3(-1.5f, -3, 0), new Vector2(-5, 0));
		Assert.True(Play.Until(() => GameObject.Find("Fragment") != null, 1));
		Assert.Null(GameObject.Find("Missile"));
		Assert.Equal(1, Level.Count("prefb_Crate"));
		Assert.NotNull(GameObject.Find("prefb_Explosion(Clone)"));
		GameObject left = GameObject.Find("Fragment");
		Engine.Step(2);
		// The left fragment flies outward past x = -3. It still exists after 1.9 more seconds and
		// is gone after 3.1.
		Assert.True(left.GetComponent<Rigidbody2D>().velocity.x < 0 && left.transform.position.x < -3);
		Engine.Run(1.9f);
		Assert.True(left);
		Engine.Run(1.2f);
		Assert.False(left);

		// The L key breaks every remaining crate in a single tap, and the last crate leaves two
		// fragments.
		Engine.Tap(KeyCode.L);
		Assert.Equal(0, Level.Count("prefb_Crate"));
		Assert.Equal(2, Level.Count("Fragment"));

		// A missile fired right hits the barrel. The barrel hides its sprite, collider and Cube,
		// shows its frags and opens the blast radius for under 0.5 s. About 2.3 s after firing it
		// is restored with the spawn child showing, and that child is hidden again 3 s later.
		Fire(new Vector3(1.5f, -3, 0), new Vector2(5, 0));
		Engine.Run(0.3f);
		GameObject barrel = GameObject.Find("prefb_Barrel");
		Assert.False(barrel.GetComponent<SpriteRenderer>().enabled || barrel.GetComponent<PolygonCollider2D>().enabled);
		Assert.False(barrel.transform.FindChild("Cube").GetComponent<BoxCollider>().enabled);
		Assert.True(barrel.transform.FindChild("EBarrelFrags").gameObject.activeSelf);
		Assert.True(barrel.transform.FindChild("CollisionRadius").GetComponent<BoxCollider2D>().enabled);
		Engine.Run(0.5f);
		Assert.False(barrel.transform.FindChild("CollisionRadius").GetComponent<BoxCollider2D>().enabled);
		Engine.Run(1.5f);
		Assert.True(barrel.GetComponent<SpriteRenderer>().enabled && barrel.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(barrel.transform.FindChild("prefb_BarrelSpawn").gameObject.activeSelf);
		Assert.False(barrel.transform.FindChild("EBarrelFrags").gameObject.activeSelf);
		Engine.Run(3);
		Assert.False(barrel.transform.FindChild("prefb_BarrelSpawn").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Builds a three-point path at x = -6, -4 and -2, with the middle point raised 0.8 above y. A
	/// named follower with the given behaviour, movement and speed is set to start facing right.
	/// Visit must use the same point formula.
	/// </summary>
	static cs_FollowPath Follower(string name, float y, cs_FollowPath.PathType kind, cs_FollowPath.movementType move, float speed)
	{
		cs_PathDefinition route = Stage1.Make(name + "-Path").AddComponent<cs_PathDefinition>();
		route.points = new Transform[3];
		for (int i = 0; i < 3; i++) route.points[i] = Stage1.Make("P" + i, new Vector3(-6 + 2 * i, y + (i == 1 ? 0.8f : 0), 0), route.gameObject).transform;
		cs_FollowPath follower = Stage1.Make(name).AddComponent<cs_FollowPath>();
		follower.path = route;
		follower.pathingBehavoir = kind;
		follower.type = move;
		follower.speed = speed;
		follower.right = true;
		return follower;
	}

	static void PathPieces()
	{
		Follower("PingPong", -3, cs_FollowPath.PathType.pingpong, cs_FollowPath.movementType.movetowards, 4);
		Follower("Loop", -4, cs_FollowPath.PathType.loop, cs_FollowPath.movementType.lerp, 10);
	}

	/// <summary>
	/// Followers stay at point 0 before play and through dialogue. After the wake, within 6 s the
	/// ping-pong follower visits 0,1,2,1,0, the loop follower visits 0,1,2,0, and the ping-pong
	/// facing goes 1,-1,1.
	/// </summary>
	[Fact]
	public void PathsPingPongOrLoopOnlyInPlayAndFlipOnTurning()
	{
		Play.Begin("sn_Stage1", Level.Build(PathPieces));
		Engine.Run(1);
		Transform pingPong = GameObject.Find("PingPong").transform, loop = GameObject.Find("Loop").transform;
		Assert.Equal(new Vector3(-6, -3, 0), pingPong.position);
		Play.ThroughDialogue((line, portrait) => { });
		Engine.Run(1);
		Assert.Equal(new Vector3(-6, -3, 0), pingPong.position);
		Play.Until(() => GameObject.Find("Text-Panel") != null, 3);
		Play.Wake();

		// Lists are seeded with point 0 and facing +1, because both followers start there and face
		// right.
		List<int> pingPongOrder = new List<int> { 0 }, loopOrder = new List<int> { 0 };
		List<float> facing = new List<float> { 1 };
		Play.Until(() =>
		{
			Visit(pingPong, -3, pingPongOrder);
			Visit(loop, -4, loopOrder);
			if (Mathf.Sign(pingPong.localScale.x) != facing[facing.Count - 1]) facing.Add(Mathf.Sign(pingPong.localScale.x));
			return pingPongOrder.Count >= 5 && loopOrder.Count >= 4 && facing.Count >= 3;
		}, 6);
		Assert.Equal(new[] { 0, 1, 2, 1, 0 }, pingPongOrder.GetRange(0, 5));
		Assert.Equal(new[] { 0, 1, 2, 0 }, loopOrder.GetRange(0, 4));
		Assert.Equal(new[] { 1f, -1f, 1f }, facing);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Appends a point index when the follower is within 0.1 of it and it differs from the last
	/// entry, so repeated frames at one point count once. For example, i = 1 with y = -3 checks
	/// (-4, -2.2, 0).
	/// </summary>
	static void Visit(Transform follower, float y, List<int> order)
	{
		for (int i = 0; i < 3; i++)
			if ((follower.position - new Vector3(-6 + 2 * i, y + (i == 1 ? 0.8f : 0), 0)).magnitude < 0.1f && order[order.Count - 1] != i) order.Add(i);
	}

	/// <summary>
	/// Places a single-trip tile with a wall prefab, a wind blower with a leaf inside it, a solid
	/// net, a disabled spr_pipe collider, a vault with a sleep-gas particle system, a sign and an
	/// object oriented Left.
	/// </summary>
	static void LevelPieces()
	{
		GameObject wall = Level.Prefab("prefb_Wall");
		Stage1.Box<BoxCollider2D>(wall, 1, 1, false);
		Piece("prefb_SingleTripTile", new Vector3(-3, -3, 0), 1, 1, true).AddComponent<cs_SingleTripTile>().wall = wall;
		Piece("prefb_WindBlower", new Vector3(0, -4, 0), 2, 1, true).AddComponent<cs_WindBlower>();
		Piece("Leaf", new Vector3(0.5f, -4, 0), 0.2f, 0.2f, true).AddComponent<Rigidbody2D>();
		Piece("prefb_Net", new Vector3(3, -3, 0), 1, 0.5f, false).AddComponent<cs_NetTest>();
		Stage1.Make("spr_pipe").AddComponent<BoxCollider2D>().enabled = false;
		cs_Vault vault = Piece("prefb_Vault", new Vector3(-5, -3, 0), 1, 1, true).AddComponent<cs_Vault>();
		vault.sleepGasparticle = Stage1.Make("Sleep-Gas", vault.gameObject).AddComponent<ParticleSystem>();
		Stage1.Make("prefb_Sign", new Vector3(0, 4, 0)).AddComponent<cs_TempFlip>();
		Stage1.Make("prefb_Turned", new Vector3(0, 4, 0)).AddComponent<cs_Orientation>().Orientation = cs_Orientation.orient.Left;
	}

	[Fact]
	public void TileWindNetVaultFacingAndOrientation()
	{
		Level.Awake("sn_Stage1", LevelPieces);
		// Before any play, the Left orientation shows as a 180° y rotation and the sign has a
		// negative x scale.
		Assert.Equal(180, GameObject.Find("prefb_Turned").transform.eulerAngles.y, 3);
		Assert.True(GameObject.Find("prefb_Sign").transform.localScale.x < 0);

		// Entering the vault emits 100 gas particles and enables the pipe collider.
		Play.Lead(new Vector3(-5, -3, 0));
		Assert.Equal(100, GameObject.Find("Sleep-Gas").GetComponent<ParticleSystem>().emitted);
		Assert.True(GameObject.Find("spr_pipe").GetComponent<BoxCollider2D>().enabled);

		// Stepping on and then off the tile removes it and leaves an object named Wall at the
		// tile's spot.
		Play.Lead(new Vector3(-3, -3, 0));
		Play.Lead(new Vector3(-1.5f, -3, 0));
		Assert.Null(GameObject.Find("prefb_SingleTripTile"));
		Assert.Equal(new Vector3(-3, -3, 0), GameObject.Find("Wall").transform.position);

		// The wind has pushed the leaf past x = 1, and the blower's collider changes state within
		// 2 s.
		Transform leaf = GameObject.Find("Leaf").transform;
		Assert.True(leaf.position.x > 1);
		BoxCollider2D wind = GameObject.Find("prefb_WindBlower").GetComponent<BoxCollider2D>();
		bool windOn = wind.enabled;
		Engine.Run(2);
		Assert.NotEqual(windOn, wind.enabled);

		GameObject net = GameObject.Find("prefb_Net");
		// The net is nudged 0.3 off its spot before pointing upward. The player then gets an x
		// velocity of about 3000 and the sign flips back. The net turns into a trigger on the next
		// step, and within 0.1 s it is back at (3, -3) and solid.
		Play.Lead(new Vector3(3, -3, 0));
		net.transform.position += new Vector3(0.3f, 0, 0);
		Engine.Point(new Vector3(3, 4, 0));
		Assert.True(Play.Until(() => Play.Player.GetComponent<Rigidbody2D>().velocity.x > 0, 0.2f));
		Assert.InRange(Play.Player.GetComponent<Rigidbody2D>().velocity.x, 2999, 3001);
		Assert.True(GameObject.Find("prefb_Sign").transform.localScale.x > 0);
		Engine.Step();
		Assert.True(net.GetComponent<BoxCollider2D>().isTrigger);
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(3, -3, 0), net.transform.position);
		Assert.False(net.GetComponent<BoxCollider2D>().isTrigger);
		Assert.Empty(Engine.errors);
	}
}
