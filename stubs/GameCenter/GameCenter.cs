// Stand-in for the Prime31 GameCenter iOS plugin: an in-memory sign-in, leaderboard and achievement service that raises the plugin's events at once.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An in-memory Game Center. Sign-in, scores and achievement progress are kept in static fields,
/// and every answer is raised as a GameCenterManager event before the call returns.
/// </summary>
public enum GameCenterLeaderboardTimeScope { Week, AllTime }

public enum GameCenterChallengeState { Pending, Completed }

public class GameCenterScore
{
	public string category;
	public long value;
	public string playerId;
	public string alias;
	public int rank;
	public bool isFriend;
}

public class GameCenterAchievement
{
	public string identifier;
	public bool isHidden;
	public bool completed;
	public float percentComplete;
	/// <summary>The plugin builds these from native dictionaries; here the fields are set directly.</summary>
	public GameCenterAchievement(Dictionary<string, object> dict) { }
}

public class GameCenterAchievementMetadata
{
	public string identifier;
	public bool isHidden;
}

public class GameCenterChallenge
{
	public GameCenterScore score;
	public GameCenterChallengeState state;
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoaded;
	public static event Action<GameCenterChallenge> remotePlayerDidCompleteChallengeEvent;
	public static event Action<List<GameCenterScore>> scoresLoaded;

	/// <summary>Test hook: a remote player completed a challenge.</summary>
	public static void RaiseRemotePlayerDidCompleteChallenge(GameCenterChallenge challenge) { remotePlayerDidCompleteChallengeEvent?.Invoke(challenge); }

	internal static void RaisePlayerAuthenticated() { playerAuthenticated?.Invoke(); }
	internal static void RaiseAchievementsLoaded(List<GameCenterAchievement> list) { achievementsLoaded?.Invoke(list); }
	internal static void RaiseAchievementMetadataLoaded(List<GameCenterAchievementMetadata> list) { achievementMetadataLoaded?.Invoke(list); }
	internal static void RaiseScoresLoaded(List<GameCenterScore> list) { scoresLoaded?.Invoke(list); }

	internal static void Reset()
	{
		playerAuthenticated = null; achievementsLoaded = null; achievementMetadataLoaded = null;
		remotePlayerDidCompleteChallengeEvent = null; scoresLoaded = null;
	}
}

public static class GameCenterBinding
{
	/// <summary>Who signs in when authenticateLocalPlayer is called (a test may change these first).</summary>
	public static string LocalPlayerAlias = "LocalPlayer";
	public static string LocalPlayerId = "G:LocalPlayer";
	/// <summary>Every score kept (reported by the local player or added by a test).</summary>
	public static readonly List<GameCenterScore> Scores = new List<GameCenterScore>();
	/// <summary>Achievement progress as reported: identifier to percent (the highest report is kept).</summary>
	public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();
	/// <summary>What retrieveAchievementMetadata answers; set by a test or the host.</summary>
	public static readonly List<GameCenterAchievementMetadata> AchievementMetadata = new List<GameCenterAchievementMetadata>();
	static bool _authenticated;

	/// <summary>Signs out, forgets scores, progress and metadata, drops every event handler.</summary>
	public static void Reset()
	{
		_authenticated = false;
		LocalPlayerAlias = "LocalPlayer"; LocalPlayerId = "G:LocalPlayer";
		Scores.Clear(); Achievements.Clear(); AchievementMetadata.Clear();
		GameCenterManager.Reset();
	}

	/// <summary>Test hook: another player's score.</summary>
	public static void AddScoreForTest(string leaderboardId, string playerId, string alias, long value, bool isFriend)
	{
		Scores.Add(new GameCenterScore { category = leaderboardId, playerId = playerId, alias = alias, value = value, isFriend = isFriend });
	}

	/// <summary>
	/// Signs in at once and raises playerAuthenticated before returning, unlike Game Center, where
	/// authentication finishes later through a native callback.
	/// </summary>
	public static void authenticateLocalPlayer()
	{
		_authenticated = true;
		GameCenterManager.RaisePlayerAuthenticated();
	}

	public static bool isPlayerAuthenticated() { return _authenticated; }
	public static string playerAlias() { return _authenticated ? LocalPlayerAlias : null; }
	public static string playerIdentifier() { return _authenticated ? LocalPlayerId : null; }

	static bool SignedIn(string call)
	{
		if (!_authenticated) Console.WriteLine("GameCenter: " + call + " ignored, no player is signed in");
		return _authenticated;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		if (SignedIn("reportScore")) AddScoreForTest(leaderboardId, LocalPlayerId, LocalPlayerAlias, score, true);
	}

	/// <summary>Answers with each player's best score, ranked from 1, ranks start..end.</summary>
	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		if (!SignedIn("retrieveScores")) return;
		// timeScope is ignored here, so Week and AllTime give the same ranking, whereas Game
		// Center limits a weekly request to scores from the past week.
		var best = Scores.Where(s => s.category == leaderboardId && (!friendsOnly || s.isFriend || s.playerId == LocalPlayerId))
			.GroupBy(s => s.playerId).Select(g => g.OrderByDescending(s => s.value).First())
			.OrderByDescending(s => s.value).ToList();
		var result = new List<GameCenterScore>();
		for (int rank = Math.Max(start, 1); rank <= Math.Min(end, best.Count); rank++)
		{
			var s = best[rank - 1];
			result.Add(new GameCenterScore { category = s.category, value = s.value, playerId = s.playerId, alias = s.alias, rank = rank, isFriend = s.isFriend });
		}
		GameCenterManager.RaiseScoresLoaded(result);
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		if (!SignedIn("reportAchievement")) return;
		float old;
		Achievements[identifier] = Achievements.TryGetValue(identifier, out old) ? Math.Max(old, percentComplete) : percentComplete;
	}

	public static void getAchievements()
	{
		if (!SignedIn("getAchievements")) return;
		GameCenterManager.RaiseAchievementsLoaded(Achievements.Select(a => new GameCenterAchievement(new Dictionary<string, object>())
		{
			identifier = a.Key, percentComplete = a.Value, completed = a.Value >= 100f,
			isHidden = AchievementMetadata.Any(m => m.identifier == a.Key && m.isHidden)
		}).ToList());
	}

	public static void retrieveAchievementMetadata()
	{
		if (SignedIn("retrieveAchievementMetadata")) GameCenterManager.RaiseAchievementMetadataLoaded(new List<GameCenterAchievementMetadata>(AchievementMetadata));
	}

	public static void resetAchievements()
	{
		if (SignedIn("resetAchievements")) Achievements.Clear();
	}

	public static void issueScoreChallenge(long score, long context, string leaderboardId, string[] playerIds, string message)
	{
		// Only prints the challenge, unlike Game Center, which sends it to the listed players.
		Console.WriteLine("GameCenter: score challenge " + score + " on " + leaderboardId + " to " + string.Join(",", playerIds ?? new string[0]) + ": " + message);
	}

	/// <summary>
	/// These print a line instead of opening Game Center's own view.
	/// </summary>
	public static void showAchievements() { Console.WriteLine("GameCenter: showAchievements"); }
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { Console.WriteLine("GameCenter: showLeaderboard " + timeScope); }
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId) { Console.WriteLine("GameCenter: showLeaderboard " + timeScope + " " + leaderboardId); }
}
