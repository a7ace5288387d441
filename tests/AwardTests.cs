/*
 * Builds award scenes by hand with Make, Child and the Awards helper, then drives the EngineHost
 * clock with Frame and Run. Results are read back from PlayerPrefs, GameCenterBinding, Messenger
 * listeners and the live ScreenManager.instance.screens list. Award ids follow fixed patterns.
 * Awards types ids from 10 as PointoniumMines. Level gives the easy, normal and hard sets 1-3, 4-6
 * and 7-9. LevelEntry adds 3 and 6 to the easy id for normal and hard. Each test reads the unlock
 * flag as the PlayerPrefs int "award" plus the id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using DMode = DifficultyMode.DMode;

/// <summary>Award unlocks, the achievement toast, and the medals of the results and level-select screens.</summary>
public class AwardTests : GameTest
{
	/// <summary>The AwardManager with one award a given id; ids from 10 are PointoniumMines, the rest Lockdown.</summary>
	static void Awards(params int[] ids)
	{
		// Every award is a child of the manager's object, each with its own display name "Medal n"
		// and Game Center id "gc.n" that the asserts look for.
		var root = Make("Awards", "Untagged", typeof(AwardManager));
		foreach (int id in ids)
		{
			var award = Child(root, "award" + id).AddComponent<AwardDataComponent>();
			award.awardID = id;
			// With Awards(1, 2, 3, 10), three awards are Lockdown and only 10 is PointoniumMines,
			// which the count-label test relies on.
			award.gameType = id >= 10 ? GameType.PointoniumMines : GameType.Lockdown;
			award.displayName = "Medal " + id;
			award.gameCenterID = "gc." + id;
		}
	}

	/// <summary>
	/// The new object is parented first and only then given its active flag, so passing false gives
	/// a child that starts hidden, like the unlocked medal and the cycle button before its fields
	/// are set.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	/// <summary>
	/// The three ids are consecutive: AwardSet(4) gives finished 4, pointonium 5 and first try 6.
	/// </summary>
	static GauntletAwardListener.GauntletAwardSet AwardSet(int first) =>
		new GauntletAwardListener.GauntletAwardSet { finishedID = first, pointoniumID = first + 1, firstTryID = first + 2 };

	/// <summary>Lockdown level with the difficulty stored, and the gauntlet's award sets 1-3, 4-6, 7-9.</summary>
	static void Level(DMode mode)
	{
		// The level is loaded before GetDifficultyKey is asked, so the key belongs to the Lockdown
		// scene now in effect.
		Application.LoadLevel("Lockdown");
		DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), mode);
		var gauntlet = Make("Gauntlet").AddComponent<GauntletAwardListener>();
		gauntlet.easy = AwardSet(1);
		gauntlet.normal = AwardSet(4);
		gauntlet.hard = AwardSet(7);
	}

	/// <summary>
	/// Each row's id is the difficulty set's start plus the award's offset. The finished award on
	/// Easy is 1 + 0 = 1, pointonium on Hard is 7 + 1 = 8, and first try on Normal is 4 + 2 = 6.
	/// </summary>
	[Theory]
	[InlineData("gr_finished_award", DMode.Easy, 1)]
	[InlineData("gr_pointonium_award", DMode.Hard, 8)]
	[InlineData("gr_firsttry_award", DMode.Normal, 6)]
	public void AwardMessageUnlocksTheStoredDifficultysAwardOnce(string message, DMode mode, int id)
	{
		// Authenticated before any unlock; the assert below expects the report under the award's
		// gameCenterID at 100.
		GameCenterBinding.authenticateLocalPlayer();
		Awards(1, 2, 3, 4, 5, 6, 7, 8, 9);
		Level(mode);
		var toasts = new List<string>();
		Messenger<string>.AddListener("ShowAchievementToast", toasts.Add);
		EngineHost.Frame(0.1f);

		// The message goes out twice, but the asserts expect one flag, one session entry, one Game
		// Center report and one toast, so a repeat unlock must change nothing.
		Messenger.Invoke(message);
		Messenger.Invoke(message);

		Assert.Equal(1, PlayerPrefs.GetInt("award" + id));
		Assert.Equal(new[] { id }, AwardManager.instance.GetAwardsUnlockedThisSession());
		Assert.Equal(new Dictionary<string, float> { ["gc." + id] = 100f }, GameCenterBinding.Achievements);
		Assert.Equal(new[] { "Medal " + id }, toasts);
	}

	/// <summary>
	/// A saved count of 0 means the run began at the level start, so finishing unlocks first try
	/// (award3) besides finished (award1). A count of 2 marks a resumed run, and award3 stays 0.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(2, 0)]
	public void FinishUnlocksFirstTryOnlyInARunBegunAtTheLevelStart(int checkpointsCleared, int firstTry)
	{
		Awards(1, 2, 3);
		Level(DMode.Easy);
		// The saved progress must exist before CheckpointMonitor is created; it is the JSON string
		// with a checkpointcount field under the monitor's runtime key.
		PlayerPrefs.SetString(CheckpointMonitor.GetRuntimeKey(), "{\"checkpointcount\":" + checkpointsCleared + "}");
		Make("Checkpoints", "Untagged", typeof(CheckpointMonitor));
		Make("FirstTry", "Untagged", typeof(FirstTryListener));
		var finish = Make("Finish", "Untagged", typeof(FinishLine));
		EngineHost.Frame(0.1f);

		// A Player-tagged object touching the finish line stands for the player crossing it.
		EngineHost.Touch(finish, Make("Player", "Player"));

		Assert.Equal(1, PlayerPrefs.GetInt("award1"));
		Assert.Equal(firstTry, PlayerPrefs.GetInt("award3"));
	}

	[Fact]
	public void CountLabelShowsItsTypesUnlockedOverTotalAndRefreshesWhenTheResetterWipesAwards()
	{
		// Unlocking 1 and 10 and expecting 1/3 shows the label counts only the three Lockdown
		// awards; award 10 is neither in the numerator nor the total.
		Awards(1, 2, 3, 10);
		AwardListener.UnlockAward(1);
		AwardListener.UnlockAward(10);
		var label = Make("Count", "Untagged", typeof(UILabel), typeof(TotalAwardsCountLabel)).GetComponent<UILabel>();
		EngineHost.Frame(0.1f);
		Assert.Equal("1/3", label.text);

		// The label is inactive when the resetter runs, yet the test expects it to read 0/3 after
		// the frame.
		label.gameObject.SetActive(false);
		Make("Resetter", "Untagged", typeof(AwardDataResetter));
		EngineHost.Frame(0.1f);

		Assert.Equal("0/3", label.text);
		// award10 is cleared too, so the resetter wipes awards of every type, along with the
		// session list.
		Assert.Equal(0, PlayerPrefs.GetInt("award10"));
		Assert.Empty(AwardManager.instance.GetAwardsUnlockedThisSession());
	}

	[Fact]
	public void EachUnlockOpensAToastThatShowsTheNameAndClosesAfterItsTime()
	{
		Make("UI", "Untagged", typeof(ScreenManager));
		// The listener opens screens from this UI_Toast prefab, and each opened screen keeps that
		// name, as the All assert checks.
		var prefab = EngineHost.NewPrefab("UI_Toast");
		prefab.AddComponent<GameScreen>();
		var toast = prefab.AddComponent<AchievementToast>();
		toast.achievementName = Child(prefab, "Name").AddComponent<UILabel>();
		toast.shadowLabel = Child(prefab, "Shadow").AddComponent<UILabel>();
		var listener = Make("Toasts", "Untagged", typeof(AchievementToastListener));
		Awards(1, 2, 3);
		// The same list object is read after each step, so the asserts see screens open and close
		// without fetching it again.
		var screens = ScreenManager.instance.screens;

		// The unlocks come half a second apart and stack two toasts, newest last, with both the
		// name and shadow labels set to the displayName.
		AwardListener.UnlockAward(1);
		EngineHost.Frame(0.5f);
		AwardListener.UnlockAward(2);
		Assert.Equal(new[] { "Medal 1", "Medal 2" }, screens.Select(s => s.GetComponent<AchievementToast>().achievementName.text));
		Assert.Equal("Medal 2", screens[1].GetComponent<AchievementToast>().shadowLabel.text);
		Assert.All(screens, s => Assert.Equal("UI_Toast", s.name));

		// At 2.5 s the first toast, opened at 0, is gone and the second, opened at 0.5 s, remains.
		// At 2.6 s the second is gone too, so a toast lasts more than 2 s and at most 2.1 s.
		EngineHost.Run(2f);
		Assert.Equal("Medal 2", Assert.Single(screens).GetComponent<AchievementToast>().achievementName.text);
		EngineHost.Run(0.1f);
		Assert.Empty(screens);

		// With the listener's object inactive, an unlock opens no toast at all.
		listener.SetActive(false);
		AwardListener.UnlockAward(3);
		Assert.Empty(screens);
	}

	/// <summary>A medal viewer child with its locked (shown) and unlocked (hidden) medals and the ids of both levels.</summary>
	static GameOverMedalViewer Viewer(GameObject parent, AwardType type, GameOverCycleDifficultyButton button)
	{
		// Locked starts shown and Unlocked hidden. The Lockdown ids start at 1 + (int)type and the
		// PointoniumMines ids at 11 + (int)type, each with +3 for normal and +6 for hard.
		var viewer = Child(parent, type.ToString()).AddComponent<GameOverMedalViewer>();
		viewer.lockedObj = Child(viewer.gameObject, "Locked");
		viewer.unlockedObj = Child(viewer.gameObject, "Unlocked", false);
		viewer.awardType = type;
		viewer.difficultyButton = button;
		viewer.levels = new List<GameOverMedalViewer.LevelMedalsEntry> { LevelEntry(GameType.Lockdown, 1 + (int)type), LevelEntry(GameType.PointoniumMines, 11 + (int)type) };
		return viewer;
	}

	static GameOverMedalViewer.LevelMedalsEntry LevelEntry(GameType level, int easy) => new GameOverMedalViewer.LevelMedalsEntry
	{
		level = level,
		easy = new GameOverMedalViewer.MedalViewEntry { awardID = easy },
		normal = new GameOverMedalViewer.MedalViewEntry { awardID = easy + 3 },
		hard = new GameOverMedalViewer.MedalViewEntry { awardID = easy + 6 },
	};

	static GameOverCycleDifficultyButton CycleButton(GameObject parent)
	{
		// Created inactive and activated only after difficulties and buttonLabel are set, so the
		// component first runs with its fields filled.
		var button = Child(parent, "Cycle", false).AddComponent<GameOverCycleDifficultyButton>();
		button.difficulties = new List<DMode> { DMode.Easy, DMode.Normal, DMode.Hard };
		button.buttonLabel = Child(button.gameObject, "Label").AddComponent<UILabel>();
		button.gameObject.SetActive(true);
		return button;
	}

	/// <summary>True when the first medal is shown at full size and the other hidden.</summary>
	static bool Shows(GameObject on, GameObject off) => on.activeSelf && !off.activeSelf && on.transform.localScale.Equals(Vector3.one);

	static bool Shows(GameOverMedalViewer viewer) => Shows(viewer.unlockedObj, viewer.lockedObj);

	[Fact]
	public void ResultsScreenSlamsInEachMedalEarnedThisSessionOneScreenAtATime()
	{
		Application.LoadLevel("PointoniumMines");
		var flow = Make("GameController", "GameController").AddComponent<GameFlowControl>();
		flow.gameType = GameType.PointoniumMines;
		Make("UI", "Untagged", typeof(ScreenManager));
		Make("UICamera", "UICamera", typeof(CameraShakeEffects));
		var slam = EngineHost.NewPrefab("UI_MedalSlammerScreen");
		var screen = slam.AddComponent<MedalSlammerScreen>();
		screen.finishedPosition = Child(slam, "FinishedAt").transform;
		screen.finishedPosition.position = new Vector3(-2, 1, 0);
		screen.pointoniumPosition = Child(slam, "PointoniumAt").transform;
		screen.pointoniumPosition.position = new Vector3(0, 1, 0);
		screen.firstTryPosition = Child(slam, "FirstTryAt").transform;
		screen.firstTryPosition.position = new Vector3(2, 1, 0);
		var holder = Child(slam, "Holder");
		var tweener = holder.AddComponent<MedalSlammerTweener>();
		tweener.parentScreen = screen;
		tweener.delay = 0.2f;
		tweener.tweenTime = 0.5f;
		screen.finishedMedal = Child(holder, "Finished", false);
		screen.pointoniumMedal = Child(holder, "Pointonium", false);
		screen.firstTryMedal = Child(holder, "FirstTry", false);
		// In PointoniumMines only the unlocks 14 and 16 match the viewers' ids. Lockdown award 4
		// produces no slam, and two slams are expected in total.
		Awards(1, 4, 11, 12, 13, 14, 15, 16);
		AwardListener.UnlockAward(14);
		AwardListener.UnlockAward(16);
		AwardListener.UnlockAward(4);
		var slams = new List<string>();
		// Records, at the moment of each slam, the award type with the world position and scale of
		// the first screen's tweener.
		Messenger<AwardType>.AddListener("finishedSlam", t =>
		{
			var slammed = ScreenManager.instance.screens[0].GetComponentInChildren<MedalSlammerTweener>().transform;
			slams.Add(t + " " + slammed.position + " " + slammed.localScale);
		});
		var results = Make("UI_GameOver");
		var toggle = Child(results, "Toggle").AddComponent<UIButton>();
		var unlocks = results.AddComponent<NewMedalUnlockListener>();
		unlocks.difficultyButton = toggle;
		unlocks.queueDelay = 2f;
		var button = CycleButton(results);
		var viewers = new[] { AwardType.Finished, AwardType.PointoniumCollector, AwardType.FirstTry }.Select(t => Viewer(results, t, button)).ToArray();
		var screens = ScreenManager.instance.screens;

		// At 0.95 s the session list has already been emptied, but no slammer screen is open, no
		// medal shows and the difficulty toggle is disabled.
		EngineHost.Run(0.95f);
		Assert.False(toggle.isEnabled);
		Assert.Empty(AwardManager.instance.GetAwardsUnlockedThisSession());
		Assert.Empty(screens);
		Assert.All(viewers, v => Assert.False(Shows(v)));

		// By 1.3 s one slammer screen is open with only its finished medal active.
		EngineHost.Run(0.35f);
		Assert.True(Assert.Single(screens).GetComponent<MedalSlammerScreen>().finishedMedal.activeSelf);
		Assert.False(screens[0].GetComponent<MedalSlammerScreen>().firstTryMedal.activeSelf);

		// By 2.2 s the finished slam has fired once, with the tweener at finishedPosition (-2, 1,
		// 0) at half scale. Its screen has closed, and the results viewer now shows the finished
		// medal.
		EngineHost.Run(0.9f);
		Assert.Equal(new[] { "Finished " + new Vector3(-2, 1, 0) + " " + new Vector3(.5f, .5f, .5f) }, slams);
		Assert.Empty(screens);
		Assert.Equal(new[] { true, false, false }, viewers.Select(Shows));

		// By 4.4 s the FirstTry slam has fired at firstTryPosition (2, 1, 0), and its viewer shows
		// too. The toggle stays disabled while the medals are being shown.
		EngineHost.Run(2.2f);
		Assert.Equal(2, slams.Count);
		Assert.StartsWith("FirstTry " + new Vector3(2, 1, 0), slams[1]);
		Assert.Equal(new[] { true, false, true }, viewers.Select(Shows));
		Assert.False(toggle.isEnabled);

		// One more second and the toggle is enabled again, with no screen left open.
		EngineHost.Run(1f);
		Assert.True(toggle.isEnabled);
		Assert.Empty(screens);
	}

	[Fact]
	public void ResultsMedalFollowsTheCycledDifficulty()
	{
		Application.LoadLevel("Lockdown");
		// award4 is Lockdown's Normal finished medal per LevelEntry. With no difficulty stored,
		// the viewer is expected to start on Normal and show it unlocked.
		PlayerPrefs.SetInt("award4", 1);
		Awards(1, 4, 7);
		var results = Make("UI_GameOver");
		var button = CycleButton(results);
		var viewer = Viewer(results, AwardType.Finished, button);
		EngineHost.Run(0.7f);
		Assert.True(Shows(viewer));

		// One click moves the cycle to Hard, whose id 7 is locked, so the locked medal shows.
		button.gameObject.SendMessage("OnClick");
		EngineHost.Run(0.7f);
		Assert.Equal("Hard", button.buttonLabel.text);
		Assert.True(Shows(viewer.lockedObj, viewer.unlockedObj));
	}

	[Fact]
	public void LevelSelectMedalFollowsTheCycledDifficulty()
	{
		Awards(1, 4, 7);
		PlayerPrefs.SetInt("award1", 1);
		// Stored as 2, the cycle starts on Hard, whose award 7 is locked. One click wraps it to
		// Easy, whose award1 is unlocked.
		DifficultyMode.SetLevelSelectDifficulty(2);
		var panel = Make("LevelSelect");
		var button = Child(panel, "Cycle", false).AddComponent<LevelSelectCycleDifficultyButton>();
		button.difficulties = new List<DMode> { DMode.Easy, DMode.Normal, DMode.Hard };
		button.buttonLabel = Child(panel, "Label").AddComponent<UILabel>();
		button.gameObject.SetActive(true);
		var viewer = panel.AddComponent<LevelSelectMedalViewer>();
		viewer.lockedObj = Child(panel, "Locked");
		viewer.unlockedObj = Child(panel, "Unlocked", false);
		viewer.difficultyButton = button;
		viewer.easy = new LevelSelectMedalViewer.MedalViewEntry { awardID = 1 };
		viewer.normal = new LevelSelectMedalViewer.MedalViewEntry { awardID = 4 };
		viewer.hard = new LevelSelectMedalViewer.MedalViewEntry { awardID = 7 };
		EngineHost.Run(0.7f);
		Assert.True(Shows(viewer.lockedObj, viewer.unlockedObj));

		button.gameObject.SendMessage("OnClick");
		EngineHost.Run(0.7f);
		Assert.Equal("Easy", button.buttonLabel.text);
		Assert.True(Shows(viewer.unlockedObj, viewer.lockedObj));
	}
}
