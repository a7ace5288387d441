/*
 * Covers scoring, best scores, play time, leaderboard submission and ranking, sign-in,
 * achievements and challenges. `Keeper` stores a difficulty, then creates the objects tagged
 * `GameController` and `scoreKeeper` that a level scene holds; tests then feed score changes
 * through `Messenger` events or direct `ScoreData` calls. `Heard` and `ConsoleOf` capture
 * broadcasts and console output for assertions, and `SignIn` authenticates a local player on the
 * test binding. Ranking tests switch `Application.platform` between `WindowsEditor`, which yields
 * mock rows, and `IPhonePlayer`, which reads scores registered on the binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scoring, high score and play time, leaderboards, sign-in, achievements and challenges.</summary>
public class ScoreAndLeaderboardTests : GameTest
{
	/// <summary>
	/// Board ID for Lockdown on easy, shared by the ranking tests.
	/// </summary>
	const string EasyLockdown = "com.telnetor.gr.lockdown.easy";

	/// <summary>The level's GameController and score keeper (with its board model) as a scene holds them.</summary>
	static ScoreData Keeper(GameType type, DifficultyMode.DMode mode)
	{
		// Stored before the objects exist; the best-score test shows the keeper then uses the
		// board for this mode, writing Hard bests under `Level2_Hard`.
		PlayerPrefs.SetInt(DifficultyMode.GetDifficultyKey(), (int)mode);
		Make("Game", "GameController", typeof(GameFlowControl)).GetComponent<GameFlowControl>().gameType = type;
		var keeper = Make("Keeper", "scoreKeeper", typeof(LeaderboardModel), typeof(ScoreData));
		keeper.GetComponent<LeaderboardModel>().gameTypeLeaderboard = type;
		return keeper.GetComponent<ScoreData>();
	}

	static UILabel Label(string name, float x = 0f, float scale = 1f)
	{
		var label = Make(name, "Untagged", typeof(UILabel)).GetComponent<UILabel>();
		label.transform.localPosition = new Vector3(x, 0f, 0f);
		label.transform.localScale = new Vector3(scale, scale, 1f);
		return label;
	}

	/// <summary>
	/// The returned list fills as messages arrive; payloads are stored via `ToString`, so int and
	/// string messages compare as text.
	/// </summary>
	static List<string> Heard<T>(string message)
	{
		var heard = new List<string>();
		Messenger<T>.AddListener(message, v => heard.Add(v.ToString()));
		return heard;
	}

	/// <summary>
	/// The original writer is restored in `finally` even if the action throws; the captured text is
	/// returned only after that.
	/// </summary>
	static string ConsoleOf(Action action)
	{
		var previousOut = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(previousOut);
		}
		return writer.ToString();
	}

	static void SignIn(string id = "G:Me", string alias = "Me")
	{
		GameCenterBinding.LocalPlayerId = id;
		GameCenterBinding.LocalPlayerAlias = alias;
		GameCenterBinding.authenticateLocalPlayer();
	}

	[Fact]
	public void PickupTouchedByPlayerScoresTimesTheComboAndBursts()
	{
		var score = Keeper(GameType.Lockdown, DifficultyMode.DMode.Normal);
		var hud = Make("HUD", "Untagged", typeof(BasicScoreHUD)).GetComponent<BasicScoreHUD>();
		hud.scoreLabel = Label("Score");
		hud.highscoreLabel = Label("Best");
		hud.topScoreNameLabel = Label("Name");
		hud.crownImage = new GameObject("Crown");
		var burst = EngineHost.NewPrefab("Burst");
		burst.AddComponent<PointoniumBurstSFX>().gemSounds = new List<string> { "gem/a", "gem/b" };
		var pickup = Make("Pickup", "Untagged", typeof(GauntletPointonium));
		var gem = pickup.GetComponent<GauntletPointonium>();
		gem.value = GauntletPointonium.PointoniumValue.Large;
		gem.targetObject = pickup;
		gem.explosionPrefab = burst;
		var player = Make("Player", "Player");
		EngineHost.Frame(0.1f);

		// Combo 2 is set before the touch, so the expected 30 is the Large value times 2; the best
		// label matches because no earlier best exists.
		Messenger<int>.Invoke("scoredata_addCombo", 2);
		EngineHost.Touch(player, pickup);
		EngineHost.Frame(0.1f);

		Assert.Equal(30, score.score);
		Assert.Equal("30", hud.scoreLabel.text);
		Assert.Equal("30", hud.highscoreLabel.text);
		// Unity's bool conversion on the destroyed pickup is false.
		Assert.False(pickup);
		Assert.Contains(EngineHost.SceneObjects, g => g.name.StartsWith("Burst"));
		Assert.Contains("gem/a", Posted());
	}

	[Fact]
	public void ComboBonusTextAndPointoniumAward()
	{
		var score = Keeper(GameType.Lockdown, DifficultyMode.DMode.Normal);
		EngineHost.Frame(0.1f);
		var texts = Heard<string>("currentScore");
		int awards = 0;
		Messenger.AddListener(GauntletAwardListener.MSG_POINTONIUM, () => awards++);

		// Of 130, 100 is the bonus and 30 comes from the combo-scaled 5.
		score.AddToCombo(1);
		score.MultiplyCombo(3);
		Messenger<int>.Invoke("scoredata_addToScore", 5);
		score.AddBonusToScore(100);
		Assert.Equal(130, score.score);
		Assert.Equal(0, awards);

		// A second 5 adds another 30 (160) and fires the award once; the 1074 bonus then gives
		// 1,234, shown with a thousands separator.
		Messenger<int>.Invoke("scoredata_addToScore", 5);
		Assert.Equal(1, awards);
		score.AddBonusToScore(1074);
		Assert.Equal("1,234", texts.Last());
	}

	[Fact]
	public void NewBestIsKeptPerBoardAndItsSoundPlaysOncePerRun()
	{
		// A Normal best is saved, but the run is on Hard, so it must stay 500 while the Hard best
		// follows the score.
		PlayerPrefs.SetInt("highscore" + GameLeaderboard.Level2_Normal, 500);
		var score = Keeper(GameType.PointoniumMines, DifficultyMode.DMode.Hard);
		var bests = Heard<string>("highscore");
		EngineHost.Frame(0.1f);
		// Hard has no saved best, so the start-up broadcasts are all "0".
		Assert.All(bests, b => Assert.Equal("0", b));
		bests.Clear();

		Messenger<int>.Invoke("scoredata_addToScore", 5);
		Messenger<int>.Invoke("scoredata_addToScore", 10);

		Assert.Equal(15, PlayerPrefs.GetInt("highscore" + GameLeaderboard.Level2_Hard));
		Assert.Equal(500, PlayerPrefs.GetInt("highscore" + GameLeaderboard.Level2_Normal));
		Assert.Equal(new[] { "5", "15" }, bests);
		// The new-best sound is posted once, though the best rose twice.
		Assert.Single(Posted(), "ui/new_highscore");
		Assert.True(score.IsNewHighscore);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(100, false)]
	public void NewHighscoreLabelStaysOnlyAfterANewBest(int savedBest, bool kept)
	{
		PlayerPrefs.SetInt("highscore" + GameLeaderboard.Level1_Normal, savedBest);
		Keeper(GameType.Lockdown, DifficultyMode.DMode.Normal);
		EngineHost.Frame(0.1f);
		Messenger<int>.Invoke("scoredata_addToScore", 10);

		var label = Make("NewBest", "Untagged", typeof(HighscoreLabelToggler));
		EngineHost.Frame(0.1f);

		// The label object survives only when the run beat the saved best: 10 beats 0 but not 100.
		Assert.Equal(kept, (bool)label);
	}

	[Fact]
	public void HudPlacesTopScorerNameAndCrownLeftOfTheBest()
	{
		Keeper(GameType.Lockdown, DifficultyMode.DMode.Normal);
		var hud = Make("HUD", "Untagged", typeof(BasicScoreHUD)).GetComponent<BasicScoreHUD>();
		hud.scoreLabel = Label("Score");
		hud.highscoreLabel = Label("Best", 200f, 10f);
		hud.topScoreNameLabel = Label("Name", 0f, 10f);
		hud.crownImage = new GameObject("Crown");
		EngineHost.Frame(0.1f);

		Messenger<string>.Invoke("highscore", "1,234");
		Messenger<string>.Invoke("setHighScoreName", "Ann");

		// 5 characters of 0.5 at scale 10 put the name at 200 - 5 - 25; 3 more put the crown 20 left.
		Assert.Equal(170f, hud.topScoreNameLabel.transform.localPosition.x, 3);
		Assert.Equal(150f, hud.crownImage.transform.localPosition.x, 3);
		Assert.Equal("Ann", hud.topScoreNameLabel.text);
	}

	[Fact]
	public void PlayTimeCountsOnlyWhileRunningAndShowsAsMinutes()
	{
		var score = Keeper(GameType.Lockdown, DifficultyMode.DMode.Normal);
		EngineHost.Frame(0.5f);
		EngineHost.Run(100f, 1f);
		TimeManager.isPaused = true;
		EngineHost.Run(30f, 1f);
		TimeManager.isPaused = false;
		EngineHost.Run(20f, 1f);
		Messenger.Invoke("PlayerCrashedAndBurned");
		EngineHost.Run(40f, 1f);
		Messenger.Invoke("PlayerRevived");
		EngineHost.Run(5.5f, 1f);

		var pause = Make("Pause", "Untagged", typeof(PauseScreenData)).GetComponent<PauseScreenData>();
		pause.pauseLabel = Label("Time");
		EngineHost.Frame(0.1f);

		// 125.6 = 100 + 20 + 5.5 + the last 0.1 frame; the first 0.5 frame, the paused 30 s and
		// the 40 s while crashed add nothing.
		Assert.Equal(125.6f, score.elapsedTime, 1);
		// Shown as minutes and two-digit seconds: 125.6 s → "2:05".
		Assert.Equal("2:05", pause.pauseLabel.text);
	}

	[Fact]
	public void EndOfRunSubmitsToTheMappedBoardAndGameOverShowsIt()
	{
		SignIn();
		var score = Keeper(GameType.LevelFour, DifficultyMode.DMode.Hard);
		EngineHost.Frame(0.1f);
		score.AddBonusToScore(2500);
		// Ending the game submits exactly one score, on the board for LevelFour on Hard.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().EndGame();

		var submitted = GameCenterBinding.Scores.Single();
		Assert.Equal("com.telnetor.gr.dotbotfort.hard", submitted.category);
		Assert.Equal(2500, submitted.value);

		var screen = new GameObject("GameOver");
		// Built inactive so its enable-time work runs inside the console capture.
		screen.SetActive(false);
		var data = screen.AddComponent<GameOverScreenData>();
		data.scoreLabel = Label("Final");
		data.model = screen.AddComponent<LeaderboardModel>();
		var button = Make("Board", "Untagged", typeof(GameOverLeaderboardButton));
		string log = ConsoleOf(() =>
		{
			screen.SetActive(true);
			button.SendMessage("OnClick");
		});

		Assert.Equal("2,500", data.scoreLabel.text);
		Assert.Equal(GameType.LevelFour, data.model.gameTypeLeaderboard);
		Assert.Contains("Flurry: view_gameOver", log);
		Assert.Contains("showLeaderboard AllTime com.telnetor.gr.dotbotfort.hard", log);
	}

	[Fact]
	public void DesktopRankingComesFromMockRowsWithoutDuplicates()
	{
		Application.platform = RuntimePlatform.WindowsEditor;
		var rows = new List<ScoreEntry>();
		var own = new ScoreRetriever(EasyLockdown, null);
		// The own board yields one mock row, for the local player; the second board yields none.
		own.scoresLoaded += rows.AddRange;
		own.LoadScores();
		var other = new List<ScoreEntry>();
		var otherBoard = new ScoreRetriever("com.telnetor.gr.jungle.easy", null);
		otherBoard.scoresLoaded += other.AddRange;
		otherBoard.LoadScores();

		var row = Assert.Single(rows);
		Assert.Equal("PlayerAlpha", row.displayName);
		Assert.True(row.isLocalPlayer);
		Assert.Empty(other);

		var names = Heard<string>("setHighScoreName");
		var score = Keeper(GameType.Lockdown, DifficultyMode.DMode.Easy);
		EngineHost.Frame(0.1f);
		// The Easy Lockdown keeper adopts the mock row's score of 1 and announces its name once.
		Assert.Equal(1, score.highscore);
		Assert.Equal("PlayerAlpha", names.Single());
	}

	static void Board(string board, params (string id, long value, bool friend)[] scores)
	{
		foreach (var score in scores)
			GameCenterBinding.AddScoreForTest(board, score.id, score.id, score.value, score.friend);
	}

	[Fact]
	public void DeviceRankingTakesFriendsFirstThenNeighboursOfTheLocalPlayer()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		SignIn();
		GameCenterBinding.reportScore(50, EasyLockdown);
		// Score order is O1 100, O2 90, F1 80, O3 70, Me 50, O4 40, O5 30, O6 20.
		Board(EasyLockdown, ("F1", 80, true), ("O1", 100, false), ("O2", 90, false), ("O3", 70, false),
			("O4", 40, false), ("O5", 30, false), ("O6", 20, false));
		Board("com.telnetor.gr.jungle.easy", ("X", 999, true));

		var rows = new List<ScoreEntry>();
		var retriever = new ScoreRetriever(EasyLockdown, null);
		int loads = 0;
		retriever.scoresLoaded += r =>
		{
			rows = new List<ScoreEntry>(r);
			loads++;
		};
		retriever.LoadScores();
		new ScoreRetriever("com.telnetor.gr.jungle.easy", null).LoadScores();

		// Result is the friend F1 first, then O3 above the local 50 and O4, O5 below it, five rows
		// in all; loading the other board does not fire this retriever.
		Assert.Equal(new[] { "F1", "O3", "G:Me", "O4", "O5" }, rows.Select(r => r.playerID));
		Assert.True(rows[2].isLocalPlayer);
		Assert.Equal(1, loads);

		// Without a local score the five rows are simply the top five by score.
		GameCenterBinding.Scores.RemoveAll(s => s.playerId == "G:Me");
		retriever.LoadScores();
		Assert.Equal(new[] { "O1", "O2", "F1", "O3", "O4" }, rows.Select(r => r.playerID));
	}

	[Theory]
	[InlineData(90, 90, true)]
	[InlineData(30, 40, false)]
	public void DeviceBoardAnnouncesAndScoreDataAdoptsOnlyAHigherOnlineBest(long online, int best, bool named)
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		SignIn("G:Me", "Me");
		GameCenterBinding.reportScore(online, "com.telnetor.gr.pointoniummines.normal");
		PlayerPrefs.SetInt("highscore" + GameLeaderboard.Level2_Normal, 40);
		var names = Heard<string>("setHighScoreName");
		var score = Keeper(GameType.PointoniumMines, DifficultyMode.DMode.Normal);
		EngineHost.Frame(0.1f);

		Assert.Equal(best, score.highscore);
		Assert.Equal(named ? new[] { "Me" } : new string[0], names);
		Assert.Equal(online, score.BoardModel.GetLocalPlayerHighscore().score);
	}

	[Fact]
	public void LevelSelectShowsCachedThenOnlineBestAgainOnCycle()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		SignIn();
		GameCenterBinding.reportScore(90, EasyLockdown);
		PlayerPrefs.SetInt("highscore" + GameLeaderboard.Level1_Easy, 40);
		PlayerPrefs.SetInt("highscore" + GameLeaderboard.Level1_Hard, 7);
		DifficultyMode.SetLevelSelectDifficulty(0);
		// Kept inactive until its label and difficulties are set.
		var cycle = new GameObject("Cycle");
		cycle.SetActive(false);
		var button = cycle.AddComponent<LevelSelectCycleDifficultyButton>();
		button.buttonLabel = Label("Diff");
		button.difficulties = new List<DifficultyMode.DMode> { DifficultyMode.DMode.Easy, DifficultyMode.DMode.Hard };
		cycle.SetActive(true);
		var view = Make("Best", "Untagged", typeof(HighscoreLoaderView)).GetComponent<HighscoreLoaderView>();
		view.difficultyButton = button;
		view.label = Label("BestLabel");
		var seen = new List<string>();

		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frame(0.05f);
			if (seen.LastOrDefault() != view.label.text)
				seen.Add(view.label.text);
		}
		cycle.SendMessage("OnClick");
		EngineHost.Run(1f, 0.05f);

		// Over 20 frames the label goes from blank straight to the online 90, never showing the
		// cached 40.
		Assert.Equal(new[] { "", "Highscore: 90" }, seen);
		// Cycling to Hard shows the cached 7, as no online Hard score exists.
		Assert.Equal("Highscore: 7", view.label.text);
	}

	[Fact]
	public void SignInOnceThenEveryAchievementLoadsWithPlaceholders()
	{
		GameCenterBinding.LocalPlayerAlias = "Me";
		GameCenterBinding.AchievementMetadata.AddRange(new[] {
			new GameCenterAchievementMetadata { identifier = "a" },
			new GameCenterAchievementMetadata { identifier = "b", isHidden = true } });
		GameCenterBinding.Achievements["a"] = 100f;
		var signedIn = Heard<string>("playerSignedIn");
		var loaded = new List<GameCenterAchievement>();
		Messenger<GameCenterAchievement>.AddListener("AchievementLoaded", loaded.Add);

		Make("Social", "Untagged", typeof(SocialGamingManager));
		EngineHost.Frame(0.1f);
		// The manager made and started first, so sign-in is announced once with the alias.
		GameCenterBinding.authenticateLocalPlayer();

		Assert.Equal(new[] { "Me" }, signedIn);
		// Every metadata entry loads: "a" is complete at 100, and "b", with no recorded progress,
		// loads at 0, not complete and hidden.
		Assert.Equal(new[] { "a:100:True:False", "b:0:False:True" },
			loaded.Select(a => a.identifier + ":" + a.percentComplete + ":" + a.completed + ":" + a.isHidden));
	}

	[Fact]
	public void ChallengesAreAnnouncedAndRemoteWinsOnlyWhenCompleted()
	{
		Make("Social", "Untagged", typeof(SocialGamingManager));
		EngineHost.Frame(0.1f);
		int sent = 0;
		Messenger.AddListener("ChallengeSent", () => sent++);
		var completed = Heard<string>("ChallengeCompleted");

		// Issuing a challenge raises exactly one sent event.
		SocialGamingManager.IssueScoreChallenge(EasyLockdown, 50, new[] { "F1" }, "beat me");
		// Only a completed challenge that carries a score is announced; the pending one and the
		// score-less one add nothing.
		foreach (var state in new[] { GameCenterChallengeState.Pending, GameCenterChallengeState.Completed })
			GameCenterManager.RaiseRemotePlayerDidCompleteChallenge(new GameCenterChallenge { state = state, score = new GameCenterScore { alias = "Zed" } });
		GameCenterManager.RaiseRemotePlayerDidCompleteChallenge(new GameCenterChallenge { state = GameCenterChallengeState.Completed });

		Assert.Equal(1, sent);
		Assert.Equal(new[] { "Zed beat your highscore!" }, completed);
	}
}
