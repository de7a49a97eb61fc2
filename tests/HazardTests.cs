/*
 * Each test builds a set of hazards with a builder such as TurretPieces, LaserPieces or CatPieces
 * and starts a stage with it. It then steers with Engine.Point, Click and Mouse, Play.Lead and
 * timed runs, and asserts states, colours, spawned objects and whether the player dies. The
 * Turret, TurretColour, Cat and CatStatus properties look their objects up by name on every read,
 * so they follow whatever is in the scene at that moment. The positions set in the builders fix
 * the distances that the range, mirror and beam checks depend on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Turrets, missiles, lasers, mines, the sweeping gun and the cat.</summary>
public class HazardTests
{
	/// <summary>
	/// The missile and explosion are prefabs that the turret clones. The turret sits at (3, −3),
	/// and a 2 by 0.5 wall tagged Wall sits at (−1, 2.5).
	/// </summary>
	public static void TurretPieces()
	{
		GameObject explosion = Level.Particles("prefb_Explosion");
		GameObject missile = Level.Prefab("prefb_HomingMissile", "Missile");
		missile.AddComponent<Rigidbody2D>();
		Stage1.Box<PolygonCollider2D>(missile, 0.4f, 0.2f, true);
		cs_Missile rocket = missile.AddComponent<cs_Missile>();
		rocket.goMissileExplosion = explosion;
		rocket.missileTrail = Stage1.Make("Trail", missile).AddComponent<ParticleSystem>();
		GameObject turret = PieceTests.Piece("prefb_MissileTurret", new Vector3(3, -3, 0), 1, 1, false);
		turret.AddComponent<SpriteRenderer>();
		turret.AddComponent<LineRenderer>();
		cs_StaticMissileTurret launcher = turret.AddComponent<cs_StaticMissileTurret>();
		launcher.anim = turret.AddComponent<Animator>();
		launcher.homingMissilePF = missile;
		launcher.goMissileExplosion = explosion;
		PieceTests.Piece("prefb_Wall", new Vector3(-1, 2.5f, 0), 2, 0.5f, false).tag = "Wall";
	}

	static cs_StaticMissileTurret Turret { get { return GameObject.Find("prefb_MissileTurret").GetComponent<cs_StaticMissileTurret>(); } }

	static Color TurretColour { get { return Turret.renderer.material.color; } }

	[Fact]
	public void TurretWakesFiresHomingMissilesAndRests()
	{
		Level.Awake("sn_Stage1", TurretPieces);
		Engine.Click();
		Assert.Equal(cs_Player.State.Sleep, Play.Player.state);
		Assert.Equal(cs_StaticMissileTurret.AimBotState.Idle, Turret.aiMBotState);
		Assert.Equal(Color.white, TurretColour);
		Engine.Mouse(1, true);
		Engine.Step();
		Assert.True(Turret.GetComponent<LineRenderer>().enabled);
		// Holding mouse button 1 shows the turret's line renderer with every point 5 from its
		// origin, the radius that the range checks below fit.
		Assert.All(Turret.GetComponent<LineRenderer>().positions, point => Assert.Equal(5, point.magnitude, 3));
		Engine.Mouse(1, false);
		Engine.Step();

		Engine.Point(new Vector3(3, 0.5f, 0));
		Engine.Step(2);
		// (3, 0.5) is 3.5 above the turret, inside 5, so it attacks and shows blue. A homing
		// missile follows about a second later with the turret red, reaches the point within 0.6,
		// and the turret is blue again 1.5 after that.
		Assert.Equal(cs_StaticMissileTurret.AimBotState.Attack, Turret.aiMBotState);
		Assert.Equal(Color.blue, TurretColour);
		Engine.Run(1.05f);
		GameObject first = GameObject.Find("homingMiss");
		Assert.NotNull(first);
		Assert.Equal(Color.red, TurretColour);
		Engine.Run(0.6f);
		Assert.True((first.transform.position - new Vector3(3, 0.5f, 0)).magnitude < 0.2f);
		Engine.Run(1.5f);
		Assert.Equal(Color.blue, TurretColour);

		Engine.Point(new Vector3(-1, 4.5f, 0));
		// (−1, 4.5) lies √(4² + 7.5²) = 8.5 from the turret, so the turret is expected to return
		// to Idle and white.
		Assert.True(Play.Until(() => Turret.aiMBotState == cs_StaticMissileTurret.AimBotState.Idle, 4));
		Engine.Step();
		Assert.Equal(Color.white, TurretColour);
		Engine.Run(1);
		Engine.Point(new Vector3(-1, 0.5f, 0));
		Assert.True(Play.Until(() => Level.Count("homingMiss") == 0, 2));
		Assert.NotNull(GameObject.Find("prefb_Explosion(Clone)"));

		Engine.Point(new Vector3(3, 0.5f, 0));
		GameObject player = Play.Player.gameObject;
		// With the player inactive a missile still launches. Once found, it must still exist 11.9
		// later and be gone 0.2 after that, so it ends about 12 after being found.
		player.SetActive(false);
		Assert.True(Play.Until(() => GameObject.Find("homingMiss") != null, 2));
		first = GameObject.Find("homingMiss");
		Engine.Point(new Vector3(0, 4.5f, 0));
		Engine.Run(11.9f);
		Assert.True(first);
		Engine.Run(0.2f);
		Assert.False(first);
		player.SetActive(true);

		cs_Gamecontroller.exitBool = true;
		Engine.Step(2);
		Assert.Equal(cs_StaticMissileTurret.AimBotState.Victory, Turret.aiMBotState);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TurretRangeMissileCapAndAKillingMissile()
	{
		Level.Awake("sn_Stage1", TurretPieces);
		Engine.Click();
		// (3, 2.1) is 5.1 above the turret and leaves it Idle, while (3, 1.9) at 4.9 is inside
		// range.
		Engine.Point(new Vector3(3, 2.1f, 0));
		Engine.Run(0.5f);
		Assert.Equal(cs_StaticMissileTurret.AimBotState.Idle, Turret.aiMBotState);

		List<GameObject> decoys = new List<GameObject>();
		// Four objects tagged Missile are expected to hold the turret back: it attacks but shows
		// black and fires nothing until one of them is switched off.
		for (int i = 0; i < 4; i++)
		{
			decoys.Add(Stage1.Make("Decoy", new Vector3(-6, 4, 0)));
			decoys[i].tag = "Missile";
		}
		Engine.Point(new Vector3(3, 1.9f, 0));
		Engine.Run(1.1f);
		Assert.Equal(cs_StaticMissileTurret.AimBotState.Attack, Turret.aiMBotState);
		Assert.Equal(Color.black, TurretColour);
		Assert.Null(GameObject.Find("homingMiss"));

		decoys[0].SetActive(false);
		Assert.True(Play.Until(() => GameObject.Find("homingMiss") != null, 2.5f));
		Engine.Point(Play.Player.transform.position + new Vector3(1, 0, 0));
		Engine.Click();
		Assert.True(Play.Until(() => Play.Player.state == cs_Player.State.Die, 3));
		Assert.Null(GameObject.Find("homingMiss"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The V2 turret at (5, −3) aims along (−1, −0.3) at a mirror whose top is y −4.5, with a 0.5
	/// blocker at (−3, −3.6) on the reflected path. V3 at (4, 3) tracks within 6 and carries the
	/// cat.
	/// </summary>
	public static void LaserPieces()
	{
		GameObject beam = Level.Prefab("prefb_LaserBeam");
		beam.AddComponent<LineRenderer>();
		GameObject sparks = Stage1.Make("prefb_Sparks");
		sparks.AddComponent<ParticleSystem>();
		Stage1.Make("sparksBurst", sparks).AddComponent<ParticleSystem>();

		GameObject v1 = Stage1.Make("prefb_LaserTurretV1", new Vector3(-6, 4, 0));
		v1.AddComponent<LineRenderer>();
		v1.AddComponent<cs_LaserTurret>().LTurretState = cs_LaserTurret.LaserTurretState.SpinMode;

		GameObject v2 = Stage1.Make("prefb_LaserTurretV2", new Vector3(5, -3, 0));
		v2.AddComponent<LineRenderer>();
		cs_LaserTurretV2 timed = v2.AddComponent<cs_LaserTurretV2>();
		timed.LTurretState = cs_LaserTurretV2.LaserTurretState.TimeMode;
		timed.laserStartDir = new Vector3(-1, -0.3f, 0);
		timed.laserSource = v2.transform;
		timed.masterLaser = beam;
		timed.laserDelay = 0.5f;
		timed.laserCoolDownTimer = 1;
		timed.goMissileExplosion = Level.Particles("prefb_Explosion");
		timed.maskLayer = 1;
		PieceTests.Piece("prefb_Mirror", new Vector3(0, -5, 0), 4, 1, false).tag = "Mirror";
		PieceTests.Piece("Blocker", new Vector3(-3, -3.6f, 0), 0.5f, 0.5f, false);

		GameObject v3 = Stage1.Make("prefb_LaserTurretV3", new Vector3(4, 3, 0));
		v3.AddComponent<LineRenderer>();
		cs_LaserTurretV3 tracker = v3.AddComponent<cs_LaserTurretV3>();
		tracker.LTurretState = cs_LaserTurretV3.LaserTurretState.TrackMode;
		tracker.rangeDistance = 6;
		tracker.laserStartDir = new Vector3(1, 0, 0);
		tracker.laserSource = v3.transform;
		tracker.masterLaser = beam;
		tracker.maskLayer = 1;
		tracker.sparkCollisionPoint = sparks.GetComponent<ParticleSystem>();
		tracker.laserChargeUp = Stage1.Make("Charge", v3).AddComponent<ParticleSystem>();
		tracker.body = Stage1.Make("Body", v3);
		GameObject cat = Stage1.Make("prefb_LaserCat", v3);
		cat.AddComponent<Animator>();
		cat.AddComponent<cs_LaserCat>();

		GameObject laser = Stage1.Make("prefb_Laser", new Vector3(6.5f, 4.6f, 0));
		cs_Laser straight = laser.AddComponent<cs_Laser>();
		straight.goMissileExplosion = Level.Particles("prefb_Explosion");
		straight.maskLayer = 1;
		laser.AddComponent<cs_LaserEffect>();
		PieceTests.Piece("prefb_Beam", new Vector3(-6, -4.5f, 0), 1, 1, true).AddComponent<cs_LaserBeam>();
	}

	[Fact]
	public void LaserTurretsSpinTrackAndTime()
	{
		Level.Awake("sn_Stage1", LaserPieces);
		Transform v1 = GameObject.Find("prefb_LaserTurretV1").transform;
		float z = v1.eulerAngles.z;
		Engine.Run(1);
		// The spinning V1 turns about 20 degrees a second.
		Assert.InRange(v1.eulerAngles.z - z, 19.5f, 20.5f);
		Engine.Mouse(1, true);
		Engine.Step();
		Assert.True(v1.GetComponent<LineRenderer>().enabled && GameObject.Find("prefb_LaserTurretV3").GetComponent<LineRenderer>().enabled);
		Assert.All(GameObject.Find("prefb_LaserTurretV3").GetComponent<LineRenderer>().positions, point => Assert.Equal(6, point.magnitude, 3));
		Engine.Mouse(1, false);
		Engine.Step();
		Assert.False(v1.GetComponent<LineRenderer>().enabled);

		// (1, 3) lies 3 to the left of V3, inside 6, so V3 locks on facing about 180 degrees. The
		// cat detects the cheese and flips its x scale to −1.
		Engine.Point(new Vector3(1, 3, 0));
		Engine.Run(1);
		Transform v3 = GameObject.Find("prefb_LaserTurretV3").transform;
		Assert.True(cs_LaserTurretV3.isLockOn);
		Assert.InRange(v3.eulerAngles.z, 179, 181);
		Animator cat = GameObject.Find("prefb_LaserCat").GetComponent<Animator>();
		Assert.True(cat.GetBool("detectedCheese"));
		Assert.Equal(-1, cat.transform.localScale.x);
		cs_LaserTurretV3 tracker = v3.GetComponent<cs_LaserTurretV3>();
		tracker.LTurretState = cs_LaserTurretV3.LaserTurretState.SpinMode;
		Engine.Step();
		Assert.True((tracker.body.transform.right - Vector3.right).magnitude < 0.05f && (tracker.body.transform.up + Vector3.up).magnitude < 0.05f);
		tracker.LTurretState = cs_LaserTurretV3.LaserTurretState.TrackMode;
		// (−4, −4) is about 10.6 from V3, beyond 6, so the lock is expected to be lost.
		Engine.Point(new Vector3(-4, -4, 0));
		Engine.Run(0.5f);
		Assert.False(cs_LaserTurretV3.isLockOn);

		cs_LaserTurretV2 timed = GameObject.Find("prefb_LaserTurretV2").GetComponent<cs_LaserTurretV2>();
		List<float> beam = new List<float> { timed.laserStartDir.x };
		Play.Until(() =>
		{
			// Each change in the timed turret's x direction is logged; it goes from −1 to 0 and
			// back within 5 s.
			if (timed.laserStartDir.x != beam[beam.Count - 1]) beam.Add(timed.laserStartDir.x);
			return beam.Count >= 3;
		}, 5);
		Assert.Equal(new[] { -1f, 0f, -1f }, beam);
		LineRenderer width = GameObject.Find("prefb_Laser").GetComponent<LineRenderer>();
		Assert.Equal(0.1f * Mathf.Sin(Time.fixedTime * 5), width.startWidth, 4);

		cs_LaserTurret spinner = v1.GetComponent<cs_LaserTurret>();
		spinner.LTurretState = cs_LaserTurret.LaserTurretState.TrackMode;
		timed.LTurretState = cs_LaserTurretV2.LaserTurretState.TrackMode;
		spinner.isGuard = timed.isGuard = tracker.isGuard = true;
		Engine.Point(new Vector3(5, -4, 0));
		Engine.Run(1.5f);
		// With isGuard set on all three turrets, each right axis ends within 0.02 of the 70-degree
		// direction (cos 70°, sin 70°).
		Vector3 guard = new Vector3(Mathf.Cos(70 * Mathf.Deg2Rad), Mathf.Sin(70 * Mathf.Deg2Rad), 0);
		Assert.All(new[] { v1, timed.transform, v3 }, t => Assert.True((t.right - guard).magnitude < 0.02f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BeamsStopAtBlockersReflectOffMirrorsAndKill()
	{
		Level.Awake("sn_Stage1", LaserPieces);
		Play.Lead(new Vector3(-5, -3, 0));
		Engine.Click();
		Engine.Point(new Vector3(-6, 4, 0));
		Engine.Step(2);
		cs_LaserTurretV2 timed = GameObject.Find("prefb_LaserTurretV2").GetComponent<cs_LaserTurretV2>();
		LineRenderer reflected = timed.transform.GetComponentsInChildren<LineRenderer>()[2];
		// The incoming ray from (5, −3) along (−1, −0.3) drops 1.5 over 5 units and meets the
		// mirror top at (0, −4.5). Reflected to (−1, 0.3), it rises 0.825 by x −2.75, the
		// blocker's right face (−3 + 0.25), where it stops, so the player is spared.
		Assert.Equal(new Vector3(0, -4.5f, 0), reflected.positions[0]);
		Assert.InRange(reflected.positions[1].x, -2.76f, -2.74f);
		Assert.NotEqual(cs_Player.State.Die, Play.Player.state);

		PieceTests.Fire(new Vector3(2.5f, -3.75f, 0), Vector2.zero);
		// (2.5, −3.75) lies on the incoming ray, since −3 − 0.3 × 2.5 = −3.75, so a missile placed
		// there is gone after one step.
		Engine.Step();
		Assert.Null(GameObject.Find("Missile"));
		PieceTests.Fire(new Vector3(3, 4.6f, 0), Vector2.zero);
		Engine.Step();
		Assert.Equal(-3.3f, GameObject.Find("prefb_Laser").GetComponent<LineRenderer>().positions[1].x, 3);
		Assert.Null(GameObject.Find("Missile"));
		PieceTests.Fire(new Vector3(-5, -4.5f, 0), new Vector2(-5, 0));
		Engine.Step(5);
		Assert.Null(GameObject.Find("Missile"));

		GameObject.Find("Blocker").SetActive(false);
		// Without the blocker, the reflected ray goes on from (0, −4.5) along (−1, 0.3) to (−5,
		// −3), where the player was led, and kills it.
		Engine.Step();
		Assert.Equal(cs_Player.State.Die, Play.Player.state);
		Assert.Empty(Engine.errors);
	}

	static void MineAndTilePieces()
	{
		PieceTests.MinePieces();
		GameObject tile = PieceTests.Piece("prefb_OrbShyTile", new Vector3(2, -4.5f, 0), 1, 1, false);
		tile.AddComponent<cs_OrbShyTile>().anim = tile.AddComponent<Animator>();
	}

	[Fact]
	public void MinesKillAndChainAndOrbShyTilesOpenAndBreak()
	{
		Level.Awake("sn_Stage1", MineAndTilePieces);
		GameObject tile = GameObject.Find("prefb_OrbShyTile");
		Assert.False(tile.GetComponent<Animator>().GetBool("Open"));
		Engine.Point(new Vector3(2, -2.5f, 0));
		Engine.Step(2);
		// Pointing 2 above the tile opens it and turns its collider off. The collider is on again
		// once the player dies.
		Assert.True(tile.GetComponent<Animator>().GetBool("Open"));
		Assert.False(tile.GetComponent<BoxCollider2D>().enabled);

		Play.Lead(new Vector3(5.5f, -2.5f, 0));
		Assert.Equal(cs_Player.State.Die, Play.Player.state);
		Assert.True(tile.GetComponent<BoxCollider2D>().enabled);
		Engine.Step(4);
		// Four steps later no mine is left, two MinesExplosion objects exist and the tile has been
		// broken.
		Assert.Equal(0, Level.Count("prefb_Mine"));
		Assert.Equal(2, Level.Count("MinesExplosion"));
		Assert.False(tile);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SweepingGunSweepsAfterTheIntroAndKills()
	{
		Play.Begin("sn_Stage1", Level.Build(() => PieceTests.Piece("prefb_SweepingGun", new Vector3(0, -4, 0), 1, 1, true).AddComponent<cs_SweepingGun>().Towards = cs_SweepingGun.wardDirection.Down));
		Transform gun = GameObject.Find("prefb_SweepingGun").transform;
		Engine.Run(1);
		Assert.Equal(0, gun.eulerAngles.z);
		Play.ThroughDialogue((line, portrait) => { });
		Play.Until(() => GameObject.Find("Text-Panel") != null, 3);
		Play.Wake();
		Engine.Step();
		List<float> turns = new List<float>();
		float last = 0, step = 0, direction = 0;
		for (int frame = 0; frame < 1200; frame++)
		{
			Engine.Step();
			// Angles are wrapped into −180 to 180 so that a sweep through 0 reads as small
			// numbers. For example, z 270 gives Repeat(450, 360) − 180 = −90.
			float angle = Mathf.Repeat(gun.eulerAngles.z + 180, 360) - 180;
			if (frame == 10) step = angle - last;
			// A turn is logged when the sign of the change flips. Frames with no change are
			// skipped, and the first movement only sets the direction, so the starting angle never
			// counts as a turn.
			if (Mathf.Sign(angle - last) != direction && angle != last)
			{
				if (direction != 0) turns.Add(last);
				direction = Mathf.Sign(angle - last);
			}
			last = angle;
		}
		// The gun moves 0.5 degrees a frame, first decreasing, and turns at −90, 90 and −90.
		Assert.Equal(-0.5f, step, 3);
		Assert.Equal(new[] { -90f, 90f, -90f }, turns.GetRange(0, 3).ConvertAll(t => (float)System.Math.Round(t)));

		Play.Lead(new Vector3(0, -4, 0));
		Assert.Equal(cs_Player.State.Die, Play.Player.state);
		Assert.Empty(Engine.errors);

		// A long thin gun at (−4, 1.6) is expected to kill the player within 4, leaving it at (−4,
		// 0, 0).
		Level.Awake("sn_Stage1", () => PieceTests.Piece("prefb_SweepingGun", new Vector3(-4, 1.6f, 0), 3.4f, 0.3f, true).AddComponent<cs_SweepingGun>().Towards = cs_SweepingGun.wardDirection.Down);
		Assert.True(Play.Until(() => Play.Player.state == cs_Player.State.Die, 4));
		Assert.Equal(new Vector3(-4, 0, 0), Play.Player.transform.position);
	}

	/// <summary>
	/// This puts a 2-unit FOV box on the player and makes the needle prefab, with its collider off,
	/// and a puff prefab. It builds the cat at (0, −3) with waypoints W0 (−2, −3), W1 (0, −4) and
	/// W2 (2, −3), a paw print at (−1, −3), and a blast area tagged RBExplosionRadius at (−6, 4.5).
	/// </summary>
	public static void CatPieces()
	{
		GameObject player = GameObject.Find("prefb_Player");
		GameObject sight = Stage1.Make("PlayerFOV", player.transform.position, player, "PlayerFOV");
		sight.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);

		GameObject needle = Level.Prefab("prefb_Needle");
		needle.AddComponent<Rigidbody2D>();
		Stage1.Box<PolygonCollider2D>(needle, 0.2f, 0.2f, false).enabled = false;
		cs_SleepingNeedle dart = needle.AddComponent<cs_SleepingNeedle>();
		GameObject puff = Level.Prefab("prefb_Puff");
		dart.gSmokePuff = puff.AddComponent<ParticleSystem>();

		GameObject cat = PieceTests.Piece("prefb_Cat", new Vector3(0, -3, 0), 1, 1, true);
		cat.tag = "Cat";
		cat.AddComponent<Rigidbody2D>();
		cat.AddComponent<Animator>();
		cs_catBasic brain = cat.AddComponent<cs_catBasic>();
		brain.targetObj = player;
		brain.minDistance = 0.2f;
		brain.waypoints = new[] { Stage1.Make("W0", new Vector3(-2, -3, 0)).transform, Stage1.Make("W1", new Vector3(0, -4, 0)).transform, Stage1.Make("W2", new Vector3(2, -3, 0)).transform };
		brain.partCollision = puff.GetComponent<ParticleSystem>();
		GameObject dizzy = Stage1.Make("Dizzy", cat);
		brain.dizzyCollision = dizzy.AddComponent<ParticleSystem>();
		dizzy.SetActive(false);
		Stage1.Make("Eyes", cat).AddComponent<cs_FOV2DEyes>();
		Stage1.Make("VisionCone", cat).AddComponent<SpriteRenderer>().gameObject.AddComponent<cs_FOV2DVisionCone>();
		Stage1.Make("NeedleShooter", cat).AddComponent<cs_TriShooter>().gBullet = needle;
		PieceTests.Piece("prefb_PawPrint", new Vector3(-1, -3, 0), 0.3f, 0.3f, true).AddComponent<cs_PawPrint>();
		PieceTests.Piece("Blast", new Vector3(-6, 4.5f, 0), 1, 1, true).tag = "RBExplosionRadius";
	}

	static cs_catBasic Cat { get { return GameObject.Find("prefb_Cat").GetComponent<cs_catBasic>(); } }

	static cs_FOV2DVisionCone.Status CatStatus { get { return GameObject.Find("VisionCone").GetComponent<cs_FOV2DVisionCone>().status; } }

	[Fact]
	public void CatPatrolsChasesAnIdlePlayerIsStunnedAndKills()
	{
		Level.Awake("sn_Stage1", CatPieces);
		Transform cat = GameObject.Find("prefb_Cat").transform, paw = GameObject.Find("prefb_PawPrint").transform;
		List<string> order = new List<string>();
		Play.Until(() =>
		{
			foreach (Transform w in Cat.waypoints)
				if ((cat.position - w.position).magnitude < 0.2f && (order.Count == 0 || order[order.Count - 1] != w.name)) order.Add(w.name);
			return order.Count >= 4;
		}, 10);
		Assert.Equal(new[] { "W0", "W1", "W2", "W0" }, order);
		Assert.Equal(-1, paw.localScale.x);
		Assert.Equal(Color.green, GameObject.Find("VisionCone").renderer.material.color);

		GameObject.Find("Blast").transform.position = cat.position;
		// Moving the blast area onto the cat stuns it: the dizzy effect shows and the cat holds
		// still for a second.
		Engine.Step(3);
		Assert.True(Cat.isStunned);
		Assert.NotNull(GameObject.Find("Dizzy"));
		Vector3 held = cat.position;
		Engine.Run(1);
		Assert.Equal(held, cat.position);

		Play.Lead(new Vector3(4, 0.5f, 0));
		Play.Lead(new Vector3(5, -1.8f, 0));
		Engine.Point(new Vector3(-6, 4, 0));
		Engine.Step(2);
		Assert.Equal(cs_Player.State.Idle, Play.Player.state);
		// With the player led away and Idle, the cone goes to Suspect and the needle shooter stays
		// off. The cat then kills the player within 10.
		Assert.True(Play.Until(() => CatStatus == cs_FOV2DVisionCone.Status.Suspect, 8));
		Assert.False(GameObject.Find("NeedleShooter").GetComponent<cs_TriShooter>().enabled);
		Assert.True(Play.Until(() => Play.Player.state == cs_Player.State.Die, 10));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CatSeeingAnAwakePlayerFiresSleepingNeedles()
	{
		Level.Awake("sn_Stage1", CatPieces);
		Play.Lead(new Vector3(6, -3, 0));
		Assert.True(Play.Until(() => CatStatus == cs_FOV2DVisionCone.Status.Alert, 6));
		Assert.Equal(Color.red, GameObject.Find("VisionCone").renderer.material.color);
		Transform shooter = GameObject.Find("NeedleShooter").transform;
		Vector3 toOrb = GameObject.FindWithTag("LightOrb").transform.position - shooter.position;
		// The expected z is the angle to the orb minus 90, wrapped into 0 to 360. At z = θ − 90,
		// the shooter's up axis (−sin z, cos z) equals (cos θ, sin θ), which points at the orb.
		Assert.Equal(Mathf.Repeat(Mathf.Atan2(toOrb.y, toOrb.x) * Mathf.Rad2Deg - 90, 360), shooter.eulerAngles.z, 1);
		Assert.True(Play.Until(() => cs_TriShooter.needleCount == 5, 3.1f));
		Assert.Equal(5, Level.Count("prefb_Needle(Clone)"));
		Assert.True(Play.Until(() => Play.Player.state == cs_Player.State.Sleep, 2));
		Assert.True(Play.Player.asleep);
		Assert.True(Play.Until(() => Level.Count("prefb_Puff(Clone)") >= 5, 3.1f));

		List<float> volleys = new List<float>();
		int count = cs_TriShooter.needleCount;
		// The wait never ends early, so it watches the full 24 s and logs the time of each rise in
		// the static needle count. At least seven volleys must come 2.9 to 3.2 s apart.
		Play.Until(() =>
		{
			if (cs_TriShooter.needleCount > count) volleys.Add(Time.time);
			count = cs_TriShooter.needleCount;
			return false;
		}, 24);
		Assert.True(volleys.Count >= 7);
		for (int i = 1; i < volleys.Count; i++) Assert.InRange(volleys[i] - volleys[i - 1], 2.9f, 3.2f);
		Assert.Empty(Engine.errors);
	}
}
