using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tilt flight and outside forces, hits and lives, crash, revive and death, the run's end, freeze
/// and pause (issue 5).
/// </summary>
public class FlightAndLivesTests : GameTest
{
	/// <summary>The level as a scene holds it: camera, a 20 x 12 boundary at the origin, the game
	/// controller and the craft with its prefabs; the revival target's bullseye is given.</summary>
	static PlayerControl Scene(int lives = 3, float bullseye = 100f)
	{
		Make("Camera", "MainCamera", typeof(Camera), typeof(CameraWhiteFlash), typeof(CameraShakeEffects));
		Make("Bounds", "worldBounds", typeof(WorldBoundary));
		Make("GameController", "GameController", typeof(GameFlowControl));
		var target = new GameObject("Target");
		var display = new GameObject("30%");
		display.transform.parent = target.transform;
		display.SetActive(false);
		var rt = target.AddComponent<RevivalTarget>();
		rt.bullseyeRadius = bullseye;
		rt.thirtyPercentDisplay = display;
		EngineHost.RegisterPrefab("Target", target);
		var pc = Make("Player", "Player", typeof(Animation), typeof(PlayerControl)).GetComponent<PlayerControl>();
		pc.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "damage");
		pc.GetComponent<Animation>().playAutomatically = false;
		pc.totalLives = lives;
		pc.playeDeathPrefab = EngineHost.NewPrefab("Death");
		pc.smokePrefab = EngineHost.NewPrefab("Smoke");
		pc.tiltTargetReticlePrefab = EngineHost.NewPrefab("Reticle");
		pc.endGameTargetPrefab = target;
		return pc;
	}

	static void Hit(PlayerControl pc)
	{
		EngineHost.Touch(Make("Spike", "Untagged", typeof(KillPlayerCollider)), pc.gameObject);
	}

	static List<string> Heard(params string[] names)
	{
		var heard = new List<string>();
		foreach (var n in names)
			Messenger.AddListener(n, () => heard.Add(n));
		return heard;
	}

	static RevivalTarget LastTarget()
	{
		return EngineHost.SceneObjects.FindLast(g => g.GetComponent<RevivalTarget>() != null)?.GetComponent<RevivalTarget>();
	}

	static float TurnZ(Transform t)
	{
		return 2f * Mathf.Atan2(t.localRotation.z, t.localRotation.w) * Mathf.Rad2Deg;
	}

	static void Near(float expected, float actual)
	{
		Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f);
	}

	[Theory]
	[InlineData("regular", 0.5f, 0f, 1.89f)]
	[InlineData("topdown", 0.5f, 0f, 0.15f)]
	[InlineData("custom", 0.5f, 1.2f, 0.9f)]
	[InlineData("regular", 1f, 0f, 2.52f)]
	[InlineData("sideways", 0.5f, 0f, 0f)]
	public void TiltMovesCraftThroughCalibrationAndSensitivity(string pref, float sensitivity, float dx, float dy)
	{
		PlayerPrefs.SetString("positionPreference", pref);
		PlayerPrefs.SetFloat("customX", -0.3f);
		PlayerPrefs.SetFloat("customY", 0.4f);
		PlayerPrefs.SetFloat("customZ", 1f);
		TiltSensitivitySetting.SetTiltSetting(sensitivity);
		var pc = Scene();
		Input.acceleration = new Vector3(0f, 0f, -1f);

		EngineHost.Frame(0.1f);

		Near(dx, pc.transform.position.x);
		Near(dy, pc.transform.position.y);
	}

	[Fact]
	public void CraftTurnsOutsideDeadZoneStopsAtWallAndHoldsWhilePausedOrCountingDown()
	{
		var pc = Scene();
		var t = pc.transform;
		Input.acceleration = new Vector3(0f, 0.5f, 0f);
		EngineHost.Frame(0.1f);
		Near(1.38f, t.position.y);
		Near(18f, TurnZ(t));

		Input.acceleration = new Vector3(0.001f, 0f, 0f);
		EngineHost.Frame(0.1f);
		Assert.True(pc.isInDeadZone);
		Near(18f, TurnZ(t));

		Input.acceleration = new Vector3(1f, 0f, 0f);
		var before = t.position;
		TimeManager.isPaused = true;
		EngineHost.Frame(0.1f);
		TimeManager.isPaused = false;
		pc.waitingOnCountDown = true;
		EngineHost.Frame(0.1f);
		Assert.Equal(before, t.position);

		pc.waitingOnCountDown = false;
		EngineHost.Run(2f);
		Near(9f, t.position.x);
	}

	[Fact]
	public void MagnetPullsCraftWithinItsRadiusUntilDisabled()
	{
		var pc = Scene();
		var magnet = Make("Magnet", "Untagged", typeof(GauntletMagnet)).GetComponent<GauntletMagnet>();
		magnet.transform.position = new Vector3(3f, 0f, 0f);
		magnet.radius = 4f;
		magnet.strength = 10f;

		EngineHost.Frame(0.1f);
		Near(0.125f, pc.transform.position.x);
		Near(0f, TurnZ(pc.transform));

		magnet.gameObject.SetActive(false);
		EngineHost.Frame(0.1f);
		Near(0.125f, pc.transform.position.x);

		magnet.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		Near(0.265625f, pc.transform.position.x);

		magnet.transform.position = new Vector3(5f, 0f, 0f);
		EngineHost.Frame(0.1f);
		Near(0.265625f, pc.transform.position.x);
	}

	[Fact]
	public void HitCostsOneLifeThenInvincibilityOnGameClockAndNoneInGodMode()
	{
		var pc = Scene(lives: 3);
		pc.invincibleTime = 0.5f;
		var lives = new List<int>();
		Messenger<int>.AddListener("playerdamaged", lives.Add);
		EngineHost.Frame(0.1f);
		Assert.False(pc.GetComponent<Animation>().isPlaying);

		Hit(pc);
		Assert.Equal(2, pc.totalLives);
		Assert.True(pc.GetComponent<Animation>().isPlaying);
		Assert.Contains("common/player/hit", Posted());
		Assert.Equal(1f, Camera.main.GetComponent<CameraWhiteFlash>().flashAlpha);
		Assert.Equal(0f, TimeManager.deltaTime);

		Hit(pc);
		EngineHost.Run(1.3f);
		Hit(pc);
		Assert.Equal(2, pc.totalLives);

		EngineHost.Run(0.5f);
		Hit(pc);
		Assert.Equal(1, pc.totalLives);

		pc.godMode = true;
		EngineHost.Run(2f);
		Hit(pc);
		Assert.Equal(new[] { 2, 1, 1 }, lives);
	}

	[Fact]
	public void DifficultySetsLivesRefillsAtCheckpointAndHudShowsThem()
	{
		DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), DifficultyMode.DMode.Easy);
		var pc = Scene(lives: 0);
		var gc = GameObject.FindGameObjectWithTag("GameController");
		gc.SetActive(false);
		var setup = gc.AddComponent<DifficultyModeSetup>();
		setup.entries = new List<DifficultyModeSetup.DifficultyEntry> {
			new DifficultyModeSetup.DifficultyEntry { mode = DifficultyMode.DMode.Easy, lives = 4 },
			new DifficultyModeSetup.DifficultyEntry { mode = DifficultyMode.DMode.Normal, lives = 2 } };
		setup.easySpawners = new GameObject("Easy");
		setup.normalSpawners = new GameObject("Normal");
		setup.easySpawners.SetActive(false);
		setup.normalSpawners.SetActive(false);
		var hud = new GameObject("HUD");
		hud.SetActive(false);
		var h = hud.AddComponent<GauntletLivesHUD>();
		h.liveIcons = new List<GameObject>();
		h.emptyIcons = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			var icon = Make("Life" + i, "Untagged", typeof(UISpriteColor));
			new GameObject("Cube").transform.parent = icon.transform;
			h.liveIcons.Add(icon);
			h.emptyIcons.Add(new GameObject("Empty" + i));
		}
		h.liveIcons.RemoveAt(4);
		gc.SetActive(true);
		hud.SetActive(true);
		var easy = setup.easySpawners;
		var normal = setup.normalSpawners;

		EngineHost.Frame(0.1f);
		Assert.Equal(4, pc.totalLives);
		Assert.True(easy.activeSelf);
		Assert.True(normal == null);
		Assert.True(h.liveIcons.TrueForAll(i => i.activeSelf));
		Assert.Equal(4, h.emptyIcons.Count);
		Assert.True(h.emptyIcons.TrueForAll(i => !i.activeSelf));

		Hit(pc);
		var lost = h.liveIcons[3];
		Assert.True(lost.activeSelf);
		Assert.True(h.emptyIcons[3].activeSelf);
		EngineHost.Run(1f);
		Near(0.85f, lost.transform.localScale.x);
		Near(0f, lost.GetComponent<UISpriteColor>().UIColor.a);

		Messenger.Invoke(CheckpointMonitor.MSG_CHECKPOINT_CLEARED);
		Assert.Equal(4, pc.totalLives);
		Assert.Equal(Vector3.one, lost.transform.localScale);
		Assert.False(h.emptyIcons[3].activeSelf);
	}

	[Fact]
	public void LastLifeCrashesOntoTargetAndBullseyeRevivesWithShorterCrashEachTime()
	{
		var pc = Scene(lives: 1);
		pc.invincibleTime = 0.1f;
		var mace = Make("Mace", "Untagged", typeof(MaceWeapon));
		var rock = Make("Rock", "Untagged", typeof(BrimstoneRoller));
		var flow = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>();
		var heard = Heard("PlayerCrashedAndBurned", "PlayerRevived", "PlayerDied");
		EngineHost.Frame(0.1f);

		Hit(pc);
		Assert.Equal(PlayerState.Crashing, pc.playerState);
		Assert.True(flow.playerCrashed);
		var target = LastTarget().transform.position;
		Assert.InRange(target.x, -10f, 10f);
		Assert.InRange(target.y, -6f, 6f);
		Assert.Equal(1, pc.transform.childCount);
		EngineHost.Frame(0.1f);
		Assert.True(mace == null && rock == null);

		EngineHost.Run(2.2f);
		Assert.Equal(PlayerState.Invincible, pc.playerState);
		Assert.Contains("common/player/hit_bullseye_revive", Posted());
		Assert.False(flow.playerCrashed);
		Assert.Equal(0, pc.transform.childCount);

		EngineHost.Run(2.7f);
		Hit(pc);
		Assert.True(LastTarget().thirtyPercentDisplay.activeSelf);
		Assert.Equal(1f, pc.crashTimeLeft);
		EngineHost.Run(2.2f);
		EngineHost.Run(2.7f);
		Hit(pc);
		Assert.Equal(0.5f, pc.crashTimeLeft);
		Assert.Equal(new[] { "PlayerCrashedAndBurned", "PlayerRevived", "PlayerCrashedAndBurned", "PlayerRevived", "PlayerCrashedAndBurned" }, heard);
	}

	[Fact]
	public void CrashBouncesOffWallsAndOutsideBullseyeKillsCraftAndEndsGame()
	{
		var pc = Scene(lives: 1, bullseye: 0f);
		pc.crashHitEventName = "crash/wall";
		var heard = Heard("GameHasEnded", "PlayerDied");
		Input.acceleration = new Vector3(1f, 0f, 0f);
		EngineHost.Run(0.5f);
		Input.acceleration = Vector3.zero;
		Hit(pc);
		EngineHost.Run(2.2f);

		Assert.False(pc.gameObject.activeSelf);
		Assert.Contains("crash/wall", Posted());
		Assert.InRange(pc.transform.position.x, 0f, 8f);
		Assert.Contains("common/player/hit_target_bonus", Posted());
		var death = EngineHost.SceneObjects.Find(g => g.name == "Death(Clone)");
		Assert.Equal(pc.transform.position, death.transform.position);
		Assert.Equal(new[] { "GameHasEnded", "PlayerDied" }, heard);
	}

	[Theory]
	[InlineData(true, true, 1f)]
	[InlineData(false, false, 0.3f)]
	public void WithBossAliveOrRevivalOffCraftDiesAfterItsCrashTime(bool boss, bool revival, float seconds)
	{
		var pc = Scene(lives: 1);
		pc.revivalEnabled = revival;
		if (boss)
			Make("Boss", "Untagged", typeof(BossSpawnHandler));
		var heard = Heard("PlayerDied");
		EngineHost.Frame(0.1f);
		Hit(pc);
		Assert.Null(LastTarget());
		TimeManager.isPaused = true;
		EngineHost.Run(2f);
		TimeManager.isPaused = false;

		EngineHost.Run(seconds - 0.1f);
		Assert.True(pc.gameObject.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(pc.gameObject.activeSelf);
		Assert.Equal(new[] { "PlayerDied" }, heard);
	}

	[Fact]
	public void FinishLineCompletesLevelAndEndGameHandsOnScoreOnce()
	{
		GameCenterBinding.authenticateLocalPlayer();
		DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), DifficultyMode.DMode.Hard);
		var pc = Scene();
		var screens = Make("UI Root", "Untagged", typeof(ScreenManager)).GetComponent<ScreenManager>();
		Make("ScoreKeeper", "scoreKeeper", typeof(ScoreData));
		var line = Make("Finish", "Untagged", typeof(FinishLine));
		var finals = new List<int>();
		Messenger<int>.AddListener("scoredata_finalscore", finals.Add);
		var heard = Heard("GameHasEnded", "PlayerDied");
		EngineHost.Frame(0.1f);
		Messenger<int>.Invoke("scoredata_addToScore", 7);

		EngineHost.Touch(line, pc.gameObject);
		Assert.False(pc.gameObject.activeSelf);
		Assert.Equal(new[] { 7 }, finals);
		Assert.Equal(new[] { "GameHasEnded", "PlayerDied" }, heard);
		var score = Assert.Single(GameCenterBinding.Scores);
		Assert.Equal(SocialGamingManager.LEADERBOARD_HARD_LOCKDOWN, score.category);
		Assert.Equal(7, score.value);
		EngineHost.Run(1.1f);
		Assert.Equal("UI_GameOver", Assert.Single(screens.screens).name);

		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().EndGame();
		Assert.Single(GameCenterBinding.Scores);
		Assert.Single(finals);
	}

	[Fact]
	public void FreezeStopsGameClockForItsRealSecondsAndClearEndsEveryFreeze()
	{
		var mover = Make("Mover", "Untagged", typeof(CapMovementMotor));
		mover.GetComponent<CapMovementController>().direction = new Vector3(1f, 2f, 0f);
		mover.GetComponent<CapMovementMotor>().speed = 2f;
		var t = mover.transform;
		EngineHost.Frame(0.5f);
		Assert.Equal(new Vector3(1f, 2f, 0f), t.position);

		FreezeFrameScript.FreezeGame(1f);
		EngineHost.Run(0.9f, 0.1f);
		Near(1f, t.position.x);
		EngineHost.Frame(0.2f);
		Near(1.4f, t.position.x);

		FreezeFrameScript.FreezeGame(2f);
		FreezeFrameScript.FreezeGame(0.5f);
		EngineHost.Run(1f, 0.1f);
		Near(1.4f, t.position.x);
		Freezer.ClearFreezeStack();
		EngineHost.Frame(0.1f);
		Near(1.6f, t.position.x);
	}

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
