/*
 * Drives the player craft through whole frames of a simulated engine and checks the behaviour the
 * game shows: tilt steering, magnet pull, damage and lives, the crash-and-revive cycle, death and
 * the end of the run, freezes and pauses. Each test builds its level with Scene, then advances
 * time with EngineHost.Frame or Run and asserts on transforms, Messenger broadcasts and the Fabric
 * events that were posted. The helpers record broadcasts in order (Heard), fetch the newest
 * revival target (LastTarget) and read the craft's z turn (TurnZ). The base class resets engine
 * and game statics before each test, so no state carries from one test to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tilt flight and outside forces, hits and lives, crash, revive and death, the run's end, freeze
/// and pause.
/// </summary>
public class FlightAndLivesTests : GameTest
{
	/// <summary>The level as a scene holds it: camera, a 20 x 12 boundary at the origin, the game
	/// controller and the craft with its prefabs; the revival target's bullseye is given.</summary>
	static PlayerControl Scene(int lives = 3, float bullseye = 100f)
	{
		// The camera carries the flash and shake effects, because a hit drives the white flash and
		// the hit test reads its flashAlpha.
		Make("Camera", "MainCamera", typeof(Camera), typeof(CameraWhiteFlash), typeof(CameraShakeEffects));
		Make("Bounds", "worldBounds", typeof(WorldBoundary));
		Make("GameController", "GameController", typeof(GameFlowControl));
		var target = new GameObject("Target");
		// The "30%" child starts inactive. The revive test expects a later revival target to show
		// it.
		var display = new GameObject("30%");
		display.transform.parent = target.transform;
		display.SetActive(false);
		var revivalTarget = target.AddComponent<RevivalTarget>();
		revivalTarget.bullseyeRadius = bullseye;
		revivalTarget.thirtyPercentDisplay = display;
		EngineHost.RegisterPrefab("Target", target);
		var player = Make("Player", "Player", typeof(Animation), typeof(PlayerControl)).GetComponent<PlayerControl>();
		// The damage clip is only half a second long, and autoplay is off. Animation.isPlaying is
		// therefore true only after a hit starts the clip.
		player.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "damage");
		player.GetComponent<Animation>().playAutomatically = false;
		player.totalLives = lives;
		// These are fresh empty prefabs. The crash test later finds the death effect by its clone
		// name, "Death(Clone)".
		player.playeDeathPrefab = EngineHost.NewPrefab("Death");
		player.smokePrefab = EngineHost.NewPrefab("Smoke");
		player.tiltTargetReticlePrefab = EngineHost.NewPrefab("Reticle");
		// The registered Target object is also the end-game prefab. Every crash that spawns a
		// target uses the bullseye radius and the 30% display set above.
		player.endGameTargetPrefab = target;
		return player;
	}

	static void Hit(PlayerControl player)
	{
		// Each hit touches the craft with a new KillPlayerCollider, so one spike never counts
		// twice.
		EngineHost.Touch(Make("Spike", "Untagged", typeof(KillPlayerCollider)), player.gameObject);
	}

	/// <summary>
	/// Records each named broadcast in the order it arrives. Tests compare the whole list, so both
	/// the order and any repeats are checked.
	/// </summary>
	static List<string> Heard(params string[] names)
	{
		var heard = new List<string>();
		foreach (var name in names)
			Messenger.AddListener(name, () => heard.Add(name));
		return heard;
	}

	static RevivalTarget LastTarget()
	{
		// FindLast picks the newest object that has a RevivalTarget, which is the one the latest
		// crash spawned. The result is null when no crash spawned a target.
		return EngineHost.SceneObjects.FindLast(g => g.GetComponent<RevivalTarget>() != null)?.GetComponent<RevivalTarget>();
	}

	static float TurnZ(Transform transform)
	{
		// This holds only while the rotation is purely about z. The quaternion is then (0, 0, sin
		// θ/2, cos θ/2), so 2·atan2(z, w) gives back θ in degrees.
		return 2f * Mathf.Atan2(transform.localRotation.z, transform.localRotation.w) * Mathf.Rad2Deg;
	}

	static void Near(float expected, float actual)
	{
		// All float checks allow ±0.001. Expected positions such as 1.89 are rounded values, so an
		// exact compare would fail.
		Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f);
	}

	/// <summary>
	/// Every case uses the same gravity vector (0, 0, -1) and one 0.1 s frame. Only the calibration
	/// preference and the sensitivity change. In the cases shown, "sideways" leaves the craft at
	/// the origin, and doubling the sensitivity from 0.5 to 1 raises y from 1.89 to 2.52.
	/// </summary>
	[Theory]
	[InlineData("regular", 0.5f, 0f, 1.89f)]
	[InlineData("topdown", 0.5f, 0f, 0.15f)]
	[InlineData("custom", 0.5f, 1.2f, 0.9f)]
	[InlineData("regular", 1f, 0f, 2.52f)]
	[InlineData("sideways", 0.5f, 0f, 0f)]
	public void TiltMovesCraftThroughCalibrationAndSensitivity(string preference, float sensitivity, float expectedX, float expectedY)
	{
		PlayerPrefs.SetString("positionPreference", preference);
		// The custom calibration axes are read only by the "custom" preference, which is the only
		// case with a non-zero x (1.2).
		PlayerPrefs.SetFloat("customX", -0.3f);
		PlayerPrefs.SetFloat("customY", 0.4f);
		PlayerPrefs.SetFloat("customZ", 1f);
		TiltSensitivitySetting.SetTiltSetting(sensitivity);
		var player = Scene();
		Input.acceleration = new Vector3(0f, 0f, -1f);

		EngineHost.Frame(0.1f);

		Near(expectedX, player.transform.position.x);
		Near(expectedY, player.transform.position.y);
	}

	/// <summary>
	/// After one 0.1 s frame at y tilt 0.5, the craft is at y 1.38 and turned 18°. A tiny x tilt of
	/// 0.001 puts it in the dead zone and keeps that turn. Then neither a paused frame nor a
	/// countdown frame moves it. The boundary is 20 wide and centred at the origin, so its walls
	/// are at x ±10. Two seconds of full right tilt leave the craft at x 9, held short of the wall.
	/// </summary>
	[Fact]
	public void CraftTurnsOutsideDeadZoneStopsAtWallAndHoldsWhilePausedOrCountingDown()
	{
		var player = Scene();
		var transform = player.transform;
		Input.acceleration = new Vector3(0f, 0.5f, 0f);
		EngineHost.Frame(0.1f);
		Near(1.38f, transform.position.y);
		Near(18f, TurnZ(transform));

		Input.acceleration = new Vector3(0.001f, 0f, 0f);
		EngineHost.Frame(0.1f);
		Assert.True(player.isInDeadZone);
		Near(18f, TurnZ(transform));

		Input.acceleration = new Vector3(1f, 0f, 0f);
		var before = transform.position;
		TimeManager.isPaused = true;
		EngineHost.Frame(0.1f);
		TimeManager.isPaused = false;
		player.waitingOnCountDown = true;
		EngineHost.Frame(0.1f);
		Assert.Equal(before, transform.position);

		player.waitingOnCountDown = false;
		EngineHost.Run(2f);
		Near(9f, transform.position.x);
	}

	/// <summary>
	/// The magnet sits 3 units away with radius 4, so the first frame pulls the craft to x 0.125
	/// without turning it. While the magnet is inactive the craft stays put. When the magnet is
	/// active again the pull resumes (x 0.265625). After the magnet moves to x 5, it is about 4.73
	/// away, beyond the radius of 4, so x stays where it is.
	/// </summary>
	[Fact]
	public void MagnetPullsCraftWithinItsRadiusUntilDisabled()
	{
		var player = Scene();
		var magnet = Make("Magnet", "Untagged", typeof(GauntletMagnet)).GetComponent<GauntletMagnet>();
		magnet.transform.position = new Vector3(3f, 0f, 0f);
		magnet.radius = 4f;
		magnet.strength = 10f;

		EngineHost.Frame(0.1f);
		Near(0.125f, player.transform.position.x);
		Near(0f, TurnZ(player.transform));

		magnet.gameObject.SetActive(false);
		EngineHost.Frame(0.1f);
		Near(0.125f, player.transform.position.x);

		magnet.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		Near(0.265625f, player.transform.position.x);

		magnet.transform.position = new Vector3(5f, 0f, 0f);
		EngineHost.Frame(0.1f);
		Near(0.265625f, player.transform.position.x);
	}

	/// <summary>
	/// Lives go 3 → 2 on the first hit, and that hit leaves the game clock at deltaTime 0. The test
	/// name states that invincibility runs on the game clock. A second hit at once, and another
	/// after 1.3 real seconds, cost nothing. After a further 0.5 s a hit takes a life (2 → 1). In
	/// god mode "playerdamaged" still fires with 1, but no life is lost. That gives the heard
	/// values 2, 1, 1.
	/// </summary>
	[Fact]
	public void HitCostsOneLifeThenInvincibilityOnGameClockAndNoneInGodMode()
	{
		var player = Scene(lives: 3);
		player.invincibleTime = 0.5f;
		var lives = new List<int>();
		Messenger<int>.AddListener("playerdamaged", lives.Add);
		EngineHost.Frame(0.1f);
		Assert.False(player.GetComponent<Animation>().isPlaying);

		Hit(player);
		Assert.Equal(2, player.totalLives);
		Assert.True(player.GetComponent<Animation>().isPlaying);
		Assert.Contains("common/player/hit", Posted());
		Assert.Equal(1f, Camera.main.GetComponent<CameraWhiteFlash>().flashAlpha);
		Assert.Equal(0f, TimeManager.deltaTime);

		Hit(player);
		EngineHost.Run(1.3f);
		Hit(player);
		Assert.Equal(2, player.totalLives);

		EngineHost.Run(0.5f);
		Hit(player);
		Assert.Equal(1, player.totalLives);

		player.godMode = true;
		EngineHost.Run(2f);
		Hit(player);
		Assert.Equal(new[] { 2, 1, 1 }, lives);
	}

	[Fact]
	public void DifficultySetsLivesRefillsAtCheckpointAndHudShowsThem()
	{
		DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), DifficultyMode.DMode.Easy);
		var player = Scene(lives: 0);
		var controller = GameObject.FindGameObjectWithTag("GameController");
		// The controller is switched off while DifficultyModeSetup is added and filled in, so the
		// setup sees its entries and spawner roots the moment it activates again.
		controller.SetActive(false);
		var setup = controller.AddComponent<DifficultyModeSetup>();
		setup.entries = new List<DifficultyModeSetup.DifficultyEntry> {
			new DifficultyModeSetup.DifficultyEntry { mode = DifficultyMode.DMode.Easy, lives = 4 },
			new DifficultyModeSetup.DifficultyEntry { mode = DifficultyMode.DMode.Normal, lives = 2 } };
		setup.easySpawners = new GameObject("Easy");
		setup.normalSpawners = new GameObject("Normal");
		setup.easySpawners.SetActive(false);
		setup.normalSpawners.SetActive(false);
		var hudObject = new GameObject("HUD");
		hudObject.SetActive(false);
		var livesHud = hudObject.AddComponent<GauntletLivesHUD>();
		livesHud.liveIcons = new List<GameObject>();
		livesHud.emptyIcons = new List<GameObject>();
		// Five live icons and five empty icons are made, and one live icon is then removed. The
		// HUD starts with a 4/5 mismatch, and the test expects the empty list to end up at 4.
		for (int i = 0; i < 5; i++)
		{
			var icon = Make("Life" + i, "Untagged", typeof(UISpriteColor));
			new GameObject("Cube").transform.parent = icon.transform;
			livesHud.liveIcons.Add(icon);
			livesHud.emptyIcons.Add(new GameObject("Empty" + i));
		}
		livesHud.liveIcons.RemoveAt(4);
		controller.SetActive(true);
		hudObject.SetActive(true);
		var easy = setup.easySpawners;
		var normal = setup.normalSpawners;

		EngineHost.Frame(0.1f);
		Assert.Equal(4, player.totalLives);
		Assert.True(easy.activeSelf);
		// Easy mode is selected and its entry gives 4 lives. The test expects the Easy spawners to
		// become active and the Normal spawner root to be destroyed, which is why it is compared
		// with null.
		Assert.True(normal == null);
		Assert.True(livesHud.liveIcons.TrueForAll(i => i.activeSelf));
		Assert.Equal(4, livesHud.emptyIcons.Count);
		Assert.True(livesHud.emptyIcons.TrueForAll(i => !i.activeSelf));

		Hit(player);
		// Losing one of 4 lives affects the last icon, at index 3. After a second that icon has
		// shrunk to scale 0.85 and faded to alpha 0. The checkpoint message restores both the life
		// and the icon.
		var lost = livesHud.liveIcons[3];
		Assert.True(lost.activeSelf);
		Assert.True(livesHud.emptyIcons[3].activeSelf);
		EngineHost.Run(1f);
		Near(0.85f, lost.transform.localScale.x);
		Near(0f, lost.GetComponent<UISpriteColor>().UIColor.a);

		Messenger.Invoke(CheckpointMonitor.MSG_CHECKPOINT_CLEARED);
		Assert.Equal(4, player.totalLives);
		Assert.Equal(Vector3.one, lost.transform.localScale);
		Assert.False(livesHud.emptyIcons[3].activeSelf);
	}

	/// <summary>
	/// With one life, a hit starts a crash instead of ending the run. A target spawns inside the
	/// ±10 by ±6 boundary, a child object is attached to the craft, and the mace and rock are gone
	/// after one frame. The bullseye radius of 100 makes the crash land inside the bullseye, so
	/// after 2.2 s the craft revives invincible with 0 lives. On the second crash the target shows
	/// its 30% display and crashTimeLeft is 1. On the third crash crashTimeLeft is 0.5.
	/// </summary>
	[Fact]
	public void LastLifeCrashesOntoTargetAndBullseyeRevivesWithShorterCrashEachTime()
	{
		var player = Scene(lives: 1);
		player.invincibleTime = 0.1f;
		var mace = Make("Mace", "Untagged", typeof(MaceWeapon));
		var rock = Make("Rock", "Untagged", typeof(BrimstoneRoller));
		var controller = GameObject.FindGameObjectWithTag("GameController");
		var flow = controller.GetComponent<GameFlowControl>();
		controller.SetActive(false);
		var setup = controller.AddComponent<DifficultyModeSetup>();
		setup.entries = new List<DifficultyModeSetup.DifficultyEntry> {
			new DifficultyModeSetup.DifficultyEntry { mode = DifficultyMode.DMode.Normal, lives = 1 } };
		setup.normalSpawners = new GameObject("Normal");
		var livesHud = new GameObject("HUD").AddComponent<GauntletLivesHUD>();
		var icon = Make("Life", "Untagged", typeof(UISpriteColor));
		new GameObject("Cube").transform.parent = icon.transform;
		livesHud.liveIcons = new List<GameObject> { icon };
		livesHud.emptyIcons = new List<GameObject> { new GameObject("Empty") };
		controller.SetActive(true);
		var heard = Heard("PlayerCrashedAndBurned", "PlayerRevived", "PlayerDied");
		EngineHost.Frame(0.1f);

		Hit(player);
		Assert.Equal(PlayerState.Crashing, player.playerState);
		Assert.True(flow.playerCrashed);
		var target = LastTarget().transform.position;
		Assert.InRange(target.x, -10f, 10f);
		Assert.InRange(target.y, -6f, 6f);
		Assert.Equal(1, player.transform.childCount);
		EngineHost.Frame(0.1f);
		Assert.True(mace == null);
		Assert.True(rock == null);

		EngineHost.Run(2.2f);
		Assert.Equal(PlayerState.Invincible, player.playerState);
		Assert.Contains("common/player/hit_bullseye_revive", Posted());
		Assert.False(flow.playerCrashed);
		Assert.Equal(0, player.transform.childCount);
		Assert.Equal(0, player.totalLives);

		EngineHost.Run(2.7f);
		Hit(player);
		Assert.False(icon.activeSelf);
		Assert.True(LastTarget().thirtyPercentDisplay.activeSelf);
		Assert.Equal(1f, player.crashTimeLeft);
		EngineHost.Run(2.2f);
		EngineHost.Run(2.7f);
		Hit(player);
		Assert.Equal(0.5f, player.crashTimeLeft);
		Assert.Equal(new[] { "PlayerCrashedAndBurned", "PlayerRevived", "PlayerCrashedAndBurned", "PlayerRevived", "PlayerCrashedAndBurned" }, heard);
	}

	/// <summary>
	/// The craft first drifts right for 0.5 s under full tilt. A crash then bounces it off a wall
	/// and posts the custom "crash/wall" event. The bullseye radius is 0, so the landing misses,
	/// and the craft is deactivated with the death effect placed at its position. "GameHasEnded" is
	/// broadcast before "PlayerDied".
	/// </summary>
	[Fact]
	public void CrashBouncesOffWallsAndOutsideBullseyeKillsCraftAndEndsGame()
	{
		var player = Scene(lives: 1, bullseye: 0f);
		player.crashHitEventName = "crash/wall";
		var heard = Heard("GameHasEnded", "PlayerDied");
		Input.acceleration = new Vector3(1f, 0f, 0f);
		EngineHost.Run(0.5f);
		Input.acceleration = Vector3.zero;
		Hit(player);
		EngineHost.Run(2.2f);

		Assert.False(player.gameObject.activeSelf);
		Assert.Contains("crash/wall", Posted());
		Assert.InRange(player.transform.position.x, 0f, 8f);
		Assert.Contains("common/player/hit_target_bonus", Posted());
		var death = EngineHost.SceneObjects.Find(g => g.name == "Death(Clone)");
		Assert.Equal(player.transform.position, death.transform.position);
		Assert.Equal(new[] { "GameHasEnded", "PlayerDied" }, heard);
	}

	/// <summary>
	/// In both cases no revival target spawns. Two seconds spent paused do not count toward the
	/// crash. With a live boss the craft dies 1 s into the crash, and with revival off it dies at
	/// 0.3 s. The test checks each edge by running 0.1 s short of the time and then 0.1 s past it.
	/// </summary>
	[Theory]
	[InlineData(true, true, 1f)]
	[InlineData(false, false, 0.3f)]
	public void WithBossAliveOrRevivalOffCraftDiesAfterItsCrashTime(bool boss, bool revival, float seconds)
	{
		var player = Scene(lives: 1);
		player.revivalEnabled = revival;
		if (boss)
			Make("Boss", "Untagged", typeof(BossSpawnHandler));
		var heard = Heard("PlayerDied");
		EngineHost.Frame(0.1f);
		Hit(player);
		Assert.Null(LastTarget());
		TimeManager.isPaused = true;
		EngineHost.Run(2f);
		TimeManager.isPaused = false;

		EngineHost.Run(seconds - 0.1f);
		Assert.True(player.gameObject.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(player.gameObject.activeSelf);
		Assert.Equal(new[] { "PlayerDied" }, heard);
	}

	/// <summary>
	/// The score of 7 is posted to the hard lockdown leaderboard once, and is also broadcast once
	/// as the final score. After 1.1 s the game-over screen is the only screen. A second EndGame
	/// call adds no score and no broadcast.
	/// </summary>
	[Fact]
	public void FinishLineCompletesLevelAndEndGameHandsOnScoreOnce()
	{
		GameCenterBinding.authenticateLocalPlayer();
		DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), DifficultyMode.DMode.Hard);
		var player = Scene();
		var screens = Make("UI Root", "Untagged", typeof(ScreenManager)).GetComponent<ScreenManager>();
		Make("ScoreKeeper", "scoreKeeper", typeof(ScoreData));
		var finishLine = Make("Finish", "Untagged", typeof(FinishLine));
		var finalScores = new List<int>();
		Messenger<int>.AddListener("scoredata_finalscore", finalScores.Add);
		var heard = Heard("GameHasEnded", "PlayerDied");
		EngineHost.Frame(0.1f);
		Messenger<int>.Invoke("scoredata_addToScore", 7);

		EngineHost.Touch(finishLine, player.gameObject);
		Assert.False(player.gameObject.activeSelf);
		Assert.Equal(new[] { 7 }, finalScores);
		Assert.Equal(new[] { "GameHasEnded", "PlayerDied" }, heard);
		var score = Assert.Single(GameCenterBinding.Scores);
		Assert.Equal(SocialGamingManager.LEADERBOARD_HARD_LOCKDOWN, score.category);
		Assert.Equal(7, score.value);
		EngineHost.Run(1.1f);
		Assert.Equal("UI_GameOver", Assert.Single(screens.screens).name);

		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().EndGame();
		Assert.Single(GameCenterBinding.Scores);
		Assert.Single(finalScores);
	}

	/// <summary>
	/// In the first frame the mover advances direction (1, 2, 0) × speed 2 × 0.5 s = (1, 2, 0).
	/// During a 1-second freeze, 0.9 s of frames leave x at 1. The next 0.2 s frame adds 0.4. Two
	/// stacked freezes still hold after 1 s, because the 2 s one is still running. ClearFreezeStack
	/// ends both, so the next 0.1 s frame moves x to 1.6.
	/// </summary>
	[Fact]
	public void FreezeStopsGameClockForItsRealSecondsAndClearEndsEveryFreeze()
	{
		var mover = Make("Mover", "Untagged", typeof(CapMovementMotor));
		mover.GetComponent<CapMovementController>().direction = new Vector3(1f, 2f, 0f);
		mover.GetComponent<CapMovementMotor>().speed = 2f;
		var transform = mover.transform;
		EngineHost.Frame(0.5f);
		Assert.Equal(new Vector3(1f, 2f, 0f), transform.position);

		FreezeFrameScript.FreezeGame(1f);
		EngineHost.Run(0.9f, 0.1f);
		Near(1f, transform.position.x);
		EngineHost.Frame(0.2f);
		Near(1.4f, transform.position.x);

		FreezeFrameScript.FreezeGame(2f);
		FreezeFrameScript.FreezeGame(0.5f);
		EngineHost.Run(1f, 0.1f);
		Near(1.4f, transform.position.x);
		Freezer.ClearFreezeStack();
		EngineHost.Frame(0.1f);
		Near(1.6f, transform.position.x);
	}

	/// <summary>
	/// ResumeWithDelay(0.5) keeps the game paused through 0.4 s of frames, so the mover stays at
	/// the origin and nothing is broadcast. By 0.6 s the pause has lifted, "GameUnpaused" has been
	/// broadcast once, and the next frame moves the mover.
	/// </summary>
	[Fact]
	public void PauseHoldsGameClockUntilWaiterResumesAfterItsDelay()
	{
		var mover = Make("Mover", "Untagged", typeof(CapMovementMotor));
		mover.GetComponent<CapMovementController>().direction = new Vector3(1, 0, 0);
		var heard = Heard("GameUnpaused");
		TimeManager.isPaused = true;
		PauseWaiter.ResumeWithDelay(0.5f);

		EngineHost.Run(0.4f, 0.1f);
		Assert.True(TimeManager.isPaused);
		Assert.Empty(heard);
		Assert.Equal(Vector3.zero, mover.transform.position);

		EngineHost.Run(0.2f, 0.1f);
		Assert.False(TimeManager.isPaused);
		Assert.Single(heard);
		EngineHost.Frame(0.1f);
		Assert.True(mover.transform.position.x > 0f);
	}
}
