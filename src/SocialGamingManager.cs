/*
 * Connects the game to the Game Center bindings and to Flurry analytics through static calls plus
 * one persistent instance. Start keeps the object across scenes and requests sign-in.
 * Authentication starts a chain in which achievement metadata arrives first and progress second,
 * and each achievement is then sent through Messenger either with its reported state or as a
 * zero-progress placeholder. Leaderboards are addressed by the GameLeaderboard enum, which is
 * chosen from game type and difficulty and then mapped to a string ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

public class SocialGamingManager : MonoBehaviour
{
	#region Variables
	
	/// <summary>
	/// The alias is read once at authentication and is null until then.
	/// </summary>
	static string _localPlayerName;

	
	
	public static string LEADERBOARD_EASY_LOCKDOWN = "com.telnetor.gr.lockdown.easy";
	public static string LEADERBOARD_EASY_POINTONIUM_MINES = "com.telnetor.gr.pointoniummines.easy";
    public static string LEADERBOARD_EASY_LVL3 = "com.telnetor.gr.jungle.easy";
    public static string LEADERBOARD_EASY_LVL4 = "com.telnetor.gr.dotbotfort.easy";

    public static string LEADERBOARD_NORMAL_LOCKDOWN = "com.telnetor.gr.lockdown.normal";
    public static string LEADERBOARD_NORMAL_POINTONIUM_MINES = "com.telnetor.gr.pointoniummines.normal";
	public static string LEADERBOARD_NORMAL_LVL3 = "com.telnetor.gr.jungle.normal";
	public static string LEADERBOARD_NORMAL_LVL4 = "com.telnetor.gr.dotbotfort.normal";
	
	public static string LEADERBOARD_HARD_LOCKDOWN = "com.telnetor.gr.lockdown.hard";
	public static string LEADERBOARD_HARD_POINTONIUM_MINES = "com.telnetor.gr.pointoniummines.hard";
	public static string LEADERBOARD_HARD_LVL3 = "com.telnetor.gr.jungle.hard";
	public static string LEADERBOARD_HARD_LVL4 = "com.telnetor.gr.dotbotfort.hard";
	public static string LEADERBOARD_TIME_PLAYED = "com.telnetor.gr.timeplayed";
	public static string LEADERBOARD_GAMES_PLAYED = "com.telnetor.gr.gamesplayed";
	
	/// <summary>
	/// Static and set only in OnLocalPlayerAuthenticated; nothing here clears it.
	/// </summary>
	private static bool _isSignedin = false;
    public static bool IsSignedin { get { return _isSignedin; } }

    public static string LocalPlayerName { get { return _localPlayerName; } }
    /// <summary>
    /// Holds achievements known from metadata that are not yet matched to reported progress.
    /// AchievementMetaLoaded fills it and AchievementsLoaded empties it.
    /// </summary>
    private static List<GameCenterAchievementMetadata> _metaData = new List<GameCenterAchievementMetadata>();
	
	#endregion
	
	// Use this for initialization
	void Start ()
	{	
		// Keeps the object, and with it the event subscriptions made in OnEnable, across scene
		// loads.
		DontDestroyOnLoad(gameObject);
		_metaData = new List<GameCenterAchievementMetadata>();
		SignPlayerIn();
	}
	
	/// <summary>
	/// Requests authentication only when the player is not already authenticated; the result
	/// arrives later through the playerAuthenticated event.
	/// </summary>
	public static void SignPlayerIn()
	{
		if(GameCenterBinding.isPlayerAuthenticated() == false)
		{
			GameCenterBinding.authenticateLocalPlayer();	
		}
	}
	
	/// <summary>
	/// Subscribes before Start runs, so the authentication Start triggers reaches
	/// OnLocalPlayerAuthenticated; OnDisable removes the same four handlers.
	/// </summary>
	void OnEnable()
	{
		GameCenterManager.playerAuthenticated += OnLocalPlayerAuthenticated;
        GameCenterManager.achievementsLoaded += AchievementsLoaded;
        GameCenterManager.achievementMetadataLoaded += AchievementMetaLoaded;
		GameCenterManager.remotePlayerDidCompleteChallengeEvent += ChallengeBeatenByRemote;
	}
	
	void OnDisable()
	{
		GameCenterManager.playerAuthenticated -= OnLocalPlayerAuthenticated;
		
		GameCenterManager.remotePlayerDidCompleteChallengeEvent -= ChallengeBeatenByRemote;
		
        GameCenterManager.achievementsLoaded -= AchievementsLoaded;
        GameCenterManager.achievementMetadataLoaded -= AchievementMetaLoaded;
	}
	
	/// <summary>
	/// The static flag turns repeated authentication events into no-ops. The metadata request
	/// starts the chain that ends in AchievementsLoaded, and 'playerSignedIn' carries the alias.
	/// </summary>
	void OnLocalPlayerAuthenticated()
	{
        if (_isSignedin)
            return;
        GameCenterBinding.retrieveAchievementMetadata();
        _localPlayerName = GameCenterBinding.playerAlias();
        _isSignedin = true;
        Messenger<string>.Invoke("playerSignedIn", _localPlayerName);
    }

	#region Leaderboards
	
	/// <summary>
	/// A board with no ID in GetLeaderboardID gives an empty string, and the score is then dropped
	/// without being reported.
	/// </summary>
	public static void SubmitScore(GameLeaderboard board, int score)
	{
		string leaderboardID = GetLeaderboardID(board);
		if(String.IsNullOrEmpty(leaderboardID) == true)
			return;
		
		GameCenterBinding.reportScore(score, leaderboardID);
	}
	
	/// <summary>
	/// Progress is passed through unchanged; a null or empty ID is ignored.
	/// </summary>
	public static void SubmitAwardData(string awardID, float progress)
	{
		if(String.IsNullOrEmpty(awardID) == false)
		{
			GameCenterBinding.reportAchievement(awardID, progress);
		}
	}
	
	/// <summary>
	/// Chooses by difficulty, then by game type; for example, Hard with PointoniumMines gives
	/// Level2_Hard. Any pairing not listed falls through to Level1_Easy.
	/// </summary>
	public static GameLeaderboard MapToLeaderboard(GameType gt, DifficultyMode.DMode difficulty)
	{
		if(difficulty == DifficultyMode.DMode.Easy)
		{
		 switch(gt)
		 {
			case GameType.Lockdown:
				return GameLeaderboard.Level1_Easy;
			case GameType.PointoniumMines:
				return GameLeaderboard.Level2_Easy;
            case GameType.LevelThree:
			    return GameLeaderboard.Level3_Easy;
            case GameType.LevelFour:
                return GameLeaderboard.Level4_Easy;
		 }
		}
		else if(difficulty == DifficultyMode.DMode.Normal)
		{
			switch(gt)
			{
				case GameType.Lockdown:
					return GameLeaderboard.Level1_Normal;
				case GameType.PointoniumMines:
					return GameLeaderboard.Level2_Normal;
			    case GameType.LevelThree:
				    return GameLeaderboard.Level3_Normal;
				    case GameType.LevelFour:
				    return GameLeaderboard.Level4_Normal;
			}
		}
		else if(difficulty == DifficultyMode.DMode.Hard)
		{
			switch(gt)
			{
				case GameType.Lockdown:
					return GameLeaderboard.Level1_Hard;
				case GameType.PointoniumMines:
					return GameLeaderboard.Level2_Hard;
				case GameType.LevelThree:
					return GameLeaderboard.Level3_Hard;
				    case GameType.LevelFour:
					return GameLeaderboard.Level4_Hard;
			}	
		}
		// default
		return GameLeaderboard.Level1_Easy;
	}
	
	/// <summary>
	/// Enum values without a case return string.Empty, which SubmitScore checks for.
	/// </summary>
	public static string GetLeaderboardID(GameLeaderboard board)
	{
	  string leaderboardID = string.Empty;
	  switch(board)
	  {
		 case GameLeaderboard.Level1_Easy:
			leaderboardID = LEADERBOARD_EASY_LOCKDOWN;
			break;
		 case GameLeaderboard.Level1_Normal:
		 	leaderboardID = LEADERBOARD_NORMAL_LOCKDOWN;
			break;
		case GameLeaderboard.Level1_Hard:
			leaderboardID = LEADERBOARD_HARD_LOCKDOWN;
			break;
		case GameLeaderboard.Level2_Easy:
			leaderboardID = LEADERBOARD_EASY_POINTONIUM_MINES;
			break;
		case GameLeaderboard.Level2_Normal:
			leaderboardID = LEADERBOARD_NORMAL_POINTONIUM_MINES;
			break;
		case GameLeaderboard.Level2_Hard:
			leaderboardID = LEADERBOARD_HARD_POINTONIUM_MINES;
			break;
		case GameLeaderboard.Level3_Easy:
			leaderboardID = LEADERBOARD_EASY_LVL3;
			break;
		case GameLeaderboard.Level3_Normal:
			leaderboardID = LEADERBOARD_NORMAL_LVL3;
			break;
		case GameLeaderboard.Level3_Hard:
			leaderboardID = LEADERBOARD_HARD_LVL3;
			break;
		case GameLeaderboard.Level4_Easy:
			leaderboardID = LEADERBOARD_EASY_LVL4;
			break;
		case GameLeaderboard.Level4_Normal:
			leaderboardID = LEADERBOARD_NORMAL_LVL4;
			break;
		case GameLeaderboard.Level4_Hard:
			leaderboardID = LEADERBOARD_HARD_LVL4;
			break;
		case GameLeaderboard.TotalGamesPlayed:
			leaderboardID = LEADERBOARD_GAMES_PLAYED;
			break;
		case GameLeaderboard.TotalTimePlayed:
			leaderboardID = LEADERBOARD_TIME_PLAYED;
			break;
	  }
		return leaderboardID;
	}
	
	/// <summary>
	/// The ScoreRetriever subscribes to GameCenterManager.scoresLoaded in its constructor, so the
	/// caller must call CleanUp to unsubscribe. No local-player callback is passed.
	/// </summary>
	public ScoreRetriever RetrieveLeaderboard(string leaderboardID)
	{
		return new ScoreRetriever(leaderboardID, null);
	}
	
	/// <summary>
	/// Opens the native view at all-time scope; a board without a case passes an empty ID.
	/// </summary>
	public static void ShowLeaderboards(GameLeaderboard board)
	{
		GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, GetLeaderboardID(board));	
	}
	
    public static void ShowLeaderboards()
    {
        GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
    }
	
	#endregion
	
	#region Achievement
	
	public static void ShowAchievements()
	{
		GameCenterBinding.showAchievements();
	}

    public static void ResetAchievements()
    {
        GameCenterBinding.resetAchievements();
    }
	
	/// <summary>
	/// Copies the metadata list, then requests progress, which AchievementsLoaded pairs against
	/// this copy.
	/// </summary>
	private void AchievementMetaLoaded(List<GameCenterAchievementMetadata> achievements)
	{	
		_metaData = new List<GameCenterAchievementMetadata>(achievements);
		
		GameCenterBinding.getAchievements();
	}
	
	private void AchievementsLoaded(List<GameCenterAchievement> achievements)
	{
	  foreach(GameCenterAchievement currAchievement in achievements)
	    {
	        Messenger<GameCenterAchievement>.Invoke("AchievementLoaded", currAchievement);
	        // Drops the matching metadata, so only achievements with no reported progress remain;
	        // if nothing matches, Find gives null and Remove does nothing.
	        _metaData.Remove(_metaData.Find((x) => x.identifier == currAchievement.identifier));
	    }
	
	  foreach(GameCenterAchievementMetadata achievement in _metaData)
		{
			// Leftover metadata become incomplete zero-percent placeholders, so listeners also
			// hear about achievements that have no progress yet.
			GameCenterAchievement placeholder = new GameCenterAchievement(new Dictionary<string, object>());
			placeholder.completed = false;
	        placeholder.percentComplete = 0.0f;
			placeholder.identifier = achievement.identifier;
			placeholder.isHidden = achievement.isHidden;
	        Messenger<GameCenterAchievement>.Invoke("AchievementLoaded", placeholder);
		}
	  // Emptied, so a later progress load without fresh metadata sends only the reported
	  // achievements.
	  _metaData.Clear();
    }
	#endregion
	#region Challenging
	
	/// <summary>
	/// 'ChallengeSent' is invoked straight after the request call, not after any confirmation.
	/// </summary>
	public static void IssueScoreChallenge(string boardID, long score, string[] playerIDs, string message)
	{
		GameCenterBinding.issueScoreChallenge(score, 0, boardID, playerIDs, message);
		// this isn't seen by the opponent			
		Messenger.Invoke("ChallengeSent");
	}
		
	/// <summary>
	/// Only a completed challenge that carries a score produces 'ChallengeCompleted'; alias X
	/// yields 'X beat your highscore!'.
	/// </summary>
	void ChallengeBeatenByRemote (GameCenterChallenge challenge)
	{
		if(challenge.state == GameCenterChallengeState.Completed){
			
			if(challenge.score != null){
				string message = challenge.score.alias + " beat your highscore!";
				Messenger<string>.Invoke("ChallengeCompleted", message);
			}
		}
	}
	
	#endregion
	
	#region Flurry Methods
	
	/// <summary>
	/// These methods forward their arguments unchanged to FlurryAnalytics.
	/// </summary>
	public static void logEvent(string eventName, bool isTimed)
	{
	   FlurryAnalytics.logEvent(eventName, isTimed);	
	}
	
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryAnalytics.logEventWithParameters(eventName, parameters, isTimed);
	}
	
	public static void startSession(string apiKey)
	{
		FlurryAnalytics.startSession(apiKey);
	}
	
	#endregion
	
}
