/*
 * Plays the game through Host: each test starts a scene with Host.Start and Scenes.Build, feeds
 * input through Host.Axis, Key, Finger and Mouse, runs frames of a sixtieth of a second, then
 * checks positions, components and the console lines the runtime writes. Host.Frame clears key,
 * touch and click input at its end, so each input helper sets its input and runs exactly one
 * frame. Axes stay held until set again. Console output goes to one StringWriter per test, and
 * Count searches it by line prefix such as "Sound: " or "Level loaded: ".
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, then the rules they rest on, all played through
/// the example host's scenes and frames.
/// </summary>
public class JobTests {
	/// <summary>
	/// xUnit builds a fresh JobTests for each test, so counts never carry over between tests; a
	/// test that calls Start several times keeps one running log.
	/// </summary>
	StringWriter said = new StringWriter();

	/// <summary>Starts the game in a scene, with what it says kept.</summary>
	void Start(string level) {
		// Must come before Host.Start, because loading the scene writes "Level loaded:" lines that
		// later counts include.
		Console.SetOut(said);
		Host.Start(level, Scenes.Build);
	}
	/// <summary>Runs frames of a sixtieth of a second for that many real seconds.</summary>
	static void Run(float seconds) {
		// Runs seconds times 60 frames, counting while i stays below that product, so Run(0.5f)
		// runs 30 frames; game time moves only 1/60 times Time.timeScale per frame.
		for (int i = 0; i < seconds * 60; i++) Host.Frame(1 / 60f);
	}
	/// <summary>
	/// Host.Finger replaces the touch list with this one touch, and Host.Frame empties the list at
	/// the end of the frame, so the touch lasts exactly one frame.
	/// </summary>
	static void Touch(float x, float y, TouchPhase phase, float dx = 0, float dy = 0) {
		Host.Finger(new Vector2(x, y), phase, new Vector2(dx, dy));
		Host.Frame(1 / 60f);
	}
	static void Space() {
		Host.Key(KeyCode.Space);
		Host.Frame(1 / 60f);
	}
	/// <summary>
	/// Mouse points count from the bottom left, while GUI.Button flips y to Screen.height - y.
	/// Click(512, 384) therefore lands on the same point in both systems, since 768 - 384 = 384.
	/// </summary>
	static void Click(float x, float y) {
		Host.Mouse(new Vector3(x, y, 0), true);
		Host.Frame(1 / 60f);
	}
	/// <summary>Starts a level and brings normal speed back with a touch.</summary>
	void Level() {
		// level2 opens in slow motion at timeScale 0.1; the begun touch restores normal speed so
		// that later Run lengths equal game seconds.
		Start("level2");
		Touch(100, 100, TouchPhase.Began);
	}
	/// <summary>Walks forward into the gun and stops.</summary>
	static void Pickup() {
		Host.Axis("Vertical", 1);
		Run(0.9f);
		// The axis must go back to 0, or the player keeps walking through every later frame.
		Host.Axis("Vertical", 0);
	}
	/// <summary>Picks up the gun with the Monitor moved onto the centre line, at 0 1 20.</summary>
	void ArmedBeforeTheMonitor() {
		Level();
		Pickup();
		Find("Monitor").transform.position = new Vector3(0, 1, 20);
		Run(0.2f);
	}
	/// <summary>Turns the view by a touch moving on the right half of the screen.</summary>
	static void Turn(float dx, float dy = 0) { Touch(800, 400, TouchPhase.Moved, dx, dy); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static Vector3 At(string name) { return Find(name).transform.position; }
	static Rigidbody[] Limbs(GameObject enemy) { return enemy.GetComponentsInChildren<Rigidbody>(); }
	/// <summary>
	/// Lines split on '\n' can keep a trailing '\r', which a prefix match ignores.
	/// </summary>
	int Count(string line) { return said.ToString().Split('\n').Count(l => l.StartsWith(line)); }

	[Fact]
	public void LevelSelectShowsFourButtonsLoadingTheirLevels() {
		var levels = new[] { "level2", "level4", "level3", "Level5" };
		for (int i = 0; i < 4; i++) {
			Start("menu");
			// Button i lies at x = 1024·(0.1 + 0.2i) + 64, so 166.4 for i = 0 and 371.2 for i = 1.
			// This first click comes while the level-select text still shows, and it must leave
			// the menu loaded.
			Click(Screen.width * (0.1f + 0.2f * i) + 64, 300);
			Assert.Equal("menu", Application.loadedLevelName);
			var text = Find("level select").guiText;
			// Dismisses the text by a touch on the first pass and by a plain mouse move on the
			// others, so both ways are checked.
			if (i == 0) Touch(500, 510, TouchPhase.Began);
			else Host.Mouse(new Vector3(500, 510, 0), false);
			Host.Frame(1 / 60f);
			Assert.False(text.enabled);
			Click(Screen.width * (0.1f + 0.2f * i) + 64, 300);
			Assert.Equal(levels[i], Application.loadedLevelName);
		}
	}

	[Fact]
	public void MenuCameraBobsAlongZ() {
		Start("menu");
		Run(3);
		var p = At("Main Camera");
		Assert.Equal(-0.6425374f, p.x);
		Assert.Equal(-0.07070637f, p.y);
		// Reads Time.time after the run instead of using the 3 seconds given to Run, so the check
		// follows whatever game time the frames produced.
		Assert.Equal(2 * Math.Sin(0.05 * Time.time), p.z, 4);
	}

	[Fact]
	public void MenuEnemyAimsUntilKilledThenFallsAndGoes() {
		Start("menu");
		var enemy = Find("Menu Enemy");
		var animator = enemy.GetComponent<Animator>();
		Run(0.1f);
		Assert.True(animator.GetBool(Animator.StringToHash("Aim")));
		Assert.All(Limbs(enemy), l => Assert.True(l.isKinematic));
		enemy.GetComponent<enemyStart>().kill();
		// The pelvis height is taken right after kill, so the fall is measured over the next
		// second.
		var y = At("Bip001 Pelvis").y;
		Run(1);
		Assert.All(Limbs(enemy), l => Assert.False(l.isKinematic));
		Assert.True(At("Bip001 Pelvis").y < y - 1);
		Assert.False(animator.enabled);
		Run(2.1f);
		Assert.Null(Find("Menu Enemy"));
	}

	[Fact]
	public void LoadingScreenShowsProgressThenLoadsTheLevel() {
		// One pass starts the load with the space key, the other with a touch at 500, 140; each
		// pass restarts the menu.
		foreach (var space in new[] { true, false }) {
			Start("menu");
			Run(0.1f);
			var text = Find("Loading").GetComponent<Load>().text;
			Assert.False(text.activeSelf);
			if (space) Space();
			else Touch(500, 140, TouchPhase.Began);
			Assert.True(text.activeSelf);
			// Progress grows by 0.25 at the end of each frame, starting in the frame that asks for
			// the load. The text shows 25% one frame later, and the fourth frame reaches 1 and
			// loads level2 inside the following Run(0.1f).
			if (space) Host.Frame(1 / 60f);
			else Touch(500, 140, TouchPhase.Stationary);
			Assert.Equal("Loading 25%", text.guiText.text);
			Assert.Equal("menu", Application.loadedLevelName);
			Run(0.1f);
			Assert.Equal("level2", Application.loadedLevelName);
		}
		// A finger held on the button loads the level once.
		Assert.Equal(2, Count("Level loaded: level2"));
	}

	[Fact]
	public void SlowMotionUntilATouchBeginsAndBackWhenItEnds() {
		Start("level2");
		Assert.Equal(0.1f, Time.timeScale);
		// Both values are the defaults times 0.1: 0.02 → 0.002 and 1/3 → 1/30.
		Assert.Equal(0.002f, Time.fixedDeltaTime, 6);
		Assert.Equal(1 / 30f, Time.maximumDeltaTime, 6);
		Touch(100, 100, TouchPhase.Began);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 6);
		Touch(100, 100, TouchPhase.Moved);
		Assert.Equal(1, Time.timeScale);
		// A moved touch keeps normal speed; only an ended touch brings slow motion back.
		Touch(100, 100, TouchPhase.Ended);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(1 / 30f, Time.maximumDeltaTime, 6);
	}

	[Fact]
	public void PlayerMovesWhereItFacesAndTurnsByTouch() {
		Level();
		// 360 pixels turn the player 90 degrees, a quarter degree per pixel. Walking for 0.5 s
		// then reaches x ≈ 5, about 10 units a second.
		Turn(360);
		Assert.Equal(90, Find("Player").transform.eulerAngles.y, 1);
		Host.Axis("Vertical", 1);
		Run(0.5f);
		Assert.Equal(5, At("Player").x, 0);
		Assert.Equal(0, At("Player").z, 2);
	}

	[Fact]
	public void LookHeldWithin60DegreesAndLeftHalfTouchesDoNotTurn() {
		Level();
		// x = 300 is on the left half of the 1024-pixel screen, so this move does not turn the
		// player.
		Touch(300, 400, TouchPhase.Moved, 200, 0);
		Assert.Equal(0, Find("Player").transform.eulerAngles.y);
		Turn(0, 1000);
		// eulerAngles wraps into 0..360, so the upward limit of -60 degrees reads as 300.
		Assert.Equal(300, Find("Player").transform.eulerAngles.x, 2);
		Turn(0, -2000);
		Assert.Equal(60, Find("Player").transform.eulerAngles.x, 2);
	}

	[Fact]
	public void WalkingIntoTheGunPicksItUp() {
		Level();
		Pickup();
		Assert.Same(Find("Player/GunPos").transform, Find("Revolver").transform.parent);
		Assert.True(Find("Player").GetComponent<PlayerMove>().hasGun);
		Assert.Equal(1, Count("Sound: gun pickup sound"));
	}

	[Fact]
	public void FiringSendsABulletTowardWhatTheCentreRayHits() {
		ArmedBeforeTheMonitor();
		var spawn = At("bulletSpawn");
		Space();
		var gun = Find("Gun");
		Assert.True(gun.light.enabled);
		Assert.True(gun.GetComponent<Animator>().GetBool(Animator.StringToHash("isFiring")));
		Assert.Equal(1, Count("Sound: Gun"));
		var v = Find("Bullet(Clone)").rigidbody.velocity;
		// (0, 1, 19.5) is where the test expects the centre ray to meet the Monitor; the bullet
		// aims there at 55 units a second.
		var aim = Vector3.Normalize(new Vector3(0, 1, 19.5f) - spawn) * 55;
		Assert.Equal(aim.ToString(), v.ToString());
		Run(0.3f);
		Assert.False(gun.light.enabled);
		// 720 pixels turn the player 180 degrees, leaving nothing on the centre line, so the
		// bullet flies along the spawn's forward. Run(1) keeps this shot past the one-second gap.
		Turn(720);
		Run(1);
		Space();
		Assert.Equal((Find("bulletSpawn").transform.forward * 55).ToString(), Find("Bullet(Clone)").rigidbody.velocity.ToString());
	}

	[Fact]
	public void ShotsNeedTheGunAndASecondBetweenAndTheSixthDropsIt() {
		Level();
		Run(1);
		Space();
		Assert.Equal(0, Count("Sound: Gun"));
		Pickup();
		Space();
		// The second Space comes only 0.5 s after the first, inside the one-second gap, so only
		// one shot sounds.
		Run(0.5f);
		Space();
		Assert.Equal(1, Count("Sound: Gun"));
		for (int i = 0; i < 5; i++) {
			Run(1);
			// Touches in the lower right also fire; five more make six shots in all, and the sixth
			// drops the gun.
			Touch(900, 100, TouchPhase.Began);
		}
		Assert.Equal(6, Count("Sound: Gun"));
		var revolver = Find("Revolver");
		Assert.Null(revolver.transform.parent);
		Assert.False(revolver.rigidbody.isKinematic);
		Assert.False(Find("Player").GetComponent<PlayerMove>().hasGun);
		Run(2.1f);
		Assert.Null(revolver.transform.Find("Gun"));
	}

	[Fact]
	public void UsedGunIsNotPickedUpAgain() {
		Level();
		Pickup();
		Find("Gun").GetComponent<FireGun>().bulletCount = 0;
		Run(0.1f);
		// Setting bulletCount to 0 marks the gun as used; the player is then put on the gun to see
		// that it is not picked up again.
		Find("Player").transform.position = At("Gun");
		Run(0.1f);
		Assert.False(Find("Player").GetComponent<PlayerMove>().hasGun);
		Assert.Equal(1, Count("Sound: gun pickup sound"));
	}

	[Fact]
	public void BulletKillsThePushedEnemyWithAnEffectAndGoes() {
		Level();
		Pickup();
		// -56.2 pixels turn the player 14.05 degrees left, toward the first spawned enemy.
		Turn(-56.2f);
		Run(0.3f);
		var enemy = Find("Enemy(Clone)");
		Space();
		Run(0.4f);
		Assert.Equal(1, Count("Sound: death sound"));
		var pelvis = enemy.transform.Find("Bip001/Bip001 Pelvis").rigidbody;
		Assert.False(pelvis.isKinematic);
		Assert.True(pelvis.velocity.magnitude > 50);
		Assert.NotNull(Find("Particles(Clone)"));
		Assert.Null(Find("Bullet(Clone)"));
		Run(2);
		Assert.Null(Find("Particles(Clone)"));
	}

	[Fact]
	public void BulletHittingAnythingElseGoesWithoutEffect() {
		ArmedBeforeTheMonitor();
		Space();
		Run(0.3f);
		Assert.Null(Find("Bullet(Clone)"));
		Assert.Null(Find("Particles(Clone)"));
		Assert.True(Find("Monitor"));
	}

	[Fact]
	public void EnemyTurnsToThePlayerAndFiresEvery3sAfter2sInSight() {
		Level();
		Run(1.5f);
		var enemy = Find("Enemy(Clone)").transform;
		Assert.Equal(Quaternion.LookRotation(At("Player") - enemy.position).eulerAngles.y, enemy.eulerAngles.y, 0);
		Host.Axis("Vertical", 1);
		// The first enemy shot comes between 1.9 s and 2.1 s after the player stops, and the next
		// between 2.8 s and 3.0 s after that.
		Run(1.1f);
		Host.Axis("Vertical", 0);
		Run(1.9f);
		Assert.Equal(0, Count("Sound: EnemyGun"));
		Run(0.2f);
		Assert.Equal(1, Count("Sound: EnemyGun"));
		Assert.True(Find("EnemyGun").light.enabled);
		var b = Find("EnemyBullet(Clone)");
		Assert.Equal((Vector3.Normalize(At("Player") - enemy.Find("bulletSpawn").position) * 80).ToString(), b.rigidbody.velocity.ToString());
		Run(2.8f);
		Assert.Equal(1, Count("Sound: EnemyGun"));
		Run(0.2f);
		Assert.Equal(2, Count("Sound: EnemyGun"));
	}

	[Fact]
	public void KilledEnemyFallsDropsItsGunAndStops() {
		Level();
		Run(0.5f);
		Find("Player").transform.position = new Vector3(0, 1, 12);
		var enemy = Find("Enemy(Clone)");
		enemy.GetComponent<Enemy>().kill();
		var turn = enemy.transform.rotation;
		Run(2.9f);
		Assert.Equal(1, Count("Sound: death sound"));
		Assert.All(Limbs(enemy), l => Assert.False(l.isKinematic));
		Assert.True(At("Bip001 Pelvis").y < 0);
		Assert.False(enemy.GetComponent<Animator>().enabled);
		Assert.Null(Find("GunHolder").transform.parent);
		Assert.Equal(turn, enemy.transform.rotation);
		Assert.Equal(0, Count("Sound: EnemyGun"));
		// 3.1 s after kill the enemy is destroyed, while its unparented GunHolder stays.
		Run(0.2f);
		Assert.False(enemy);
		Assert.NotNull(Find("GunHolder"));
	}

	[Fact]
	public void ExplosiveBallKillsEnemiesWithin5AndPushesTheMonitor() {
		Level();
		Pickup();
		// After 6.5 s three enemies stand at x -4, 0 and 4; far is the one at 4.
		Run(6.5f);
		var far = GameObject.FindGameObjectsWithTag("Respawn").Single(e => e.transform.position.x == 4);
		// -30.4 pixels turn the player 7.6 degrees left, to aim the shot at the ball.
		Turn(-30.4f);
		Run(0.2f);
		Space();
		Run(0.5f);
		Assert.Equal(1, Count("Sound: BoomSound(Clone)"));
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.Null(Find("Ball"));
		Assert.True(Find("Monitor").rigidbody.velocity.magnitude > 1);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Respawn").Count(e => !Limbs(e)[0].isKinematic));
		Assert.True(Limbs(far)[0].isKinematic);
		Run(3);
		Assert.Null(Find("Explosion(Clone)"));
		Assert.Null(Find("BoomSound(Clone)"));
	}

	[Fact]
	public void LevelWonOnceAllSpawnedAreGoneThenNextLevel() {
		Level();
		Run(6.5f);
		var enemies = GameObject.FindGameObjectsWithTag("Respawn");
		Assert.Equal(new[] { -4f, 0, 4 }, enemies.Select(e => e.transform.position.x));
		foreach (var e in enemies) e.GetComponent<Enemy>().kill();
		// The ad shows between 3.5 s and 4.5 s after the last kill; the centre click then loads
		// level3.
		Run(3.5f);
		Assert.Equal(0, Count("Ad Interstitial_1 shows"));
		Run(1);
		Assert.Equal(1, Count("Ad Interstitial_1 shows"));
		Click(512, 384);
		Assert.Equal("level3", Application.loadedLevelName);
	}

	[Fact]
	public void SpawnsWrapAndNeverExceedThreeAlive() {
		Level();
		// Five kills are needed, so spawning goes on past the three already alive.
		Find("Level").GetComponent<LoadLevel>().enemiesToKill = 5;
		Run(9.5f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Respawn").Length);
		Find("Enemy(Clone)").GetComponent<Enemy>().kill();
		Run(3.1f);
		var enemies = GameObject.FindGameObjectsWithTag("Respawn");
		Assert.Equal(3, enemies.Length);
		// The kill frees a slot, and the next spawn wraps back to x -4, listed after the two
		// survivors.
		Assert.Equal(new[] { 0f, 4, -4 }, enemies.Select(e => e.transform.position.x));
	}

	[Fact]
	public void RunningIntoTheObstacleEndsTheLevelWithRestart() {
		Level();
		Pickup();
		var player = Find("Player");
		// Two units in front of the obstacle, so walking for 0.1 s runs into it.
		player.transform.position = At("Obsticle") + new Vector3(0, 0, -2);
		Host.Axis("Vertical", 1);
		Run(0.1f);
		Host.Axis("Vertical", 0);
		Assert.Equal(1, Count("obsticle"));
		Assert.Null(Find("Dual Joysticks"));
		Assert.Null(Find("Revolver").transform.parent);
		Run(3);
		Assert.Equal(70, player.transform.eulerAngles.z, 2);
		Assert.Equal(0, player.GetComponent<CharacterController>().height);
		Click(512, 384);
		Assert.Equal("level2", Application.loadedLevelName);
		// After the restart, the new Player has no revolver under GunPos.
		Assert.Null(Find("Player").transform.Find("GunPos/Revolver"));
	}

	[Fact]
	public void EnemyBulletHittingThePlayerEndsTheLevel() {
		Level();
		Host.Axis("Vertical", 1);
		Run(1.1f);
		Host.Axis("Vertical", 0);
		Run(3.5f);
		Assert.Null(Find("Dual Joysticks"));
		Assert.Equal(1, Count("Ad Interstitial_1 shows"));
	}

	[Fact]
	public void ObstaclePatrolsBetween0And15AndGreetsTriggers() {
		Level();
		float min = 99, max = -99;
		// Samples the obstacle's x every frame for 20 s, enough to cover its whole path.
		for (int i = 0; i < 20 * 60; i++) {
			Host.Frame(1 / 60f);
			min = Math.Min(min, At("Obsticle").x);
			max = Math.Max(max, At("Obsticle").x);
		}
		Assert.Equal(0, min, 0);
		Assert.Equal(15, max, 0);
		Assert.True(Count("Hello") > 0);
	}

	[Fact]
	public void FanSpinsAtRotSpeed() {
		Level();
		Run(1);
		// 90 degrees a second, taken modulo 360 to match eulerAngles.
		Assert.Equal(90 * Time.time % 360, Find("Fan").transform.eulerAngles.y, 0);
	}

	[Fact]
	public void AdTestButtonShowsTheLoadedAd() {
		Start("menu");
		Run(0.1f);
		Click(100, 500);
		Assert.Equal(1, Count("Ad Interstitial_1 shows"));
	}
}
