using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Builds a short weekly ranking for one leaderboard: friends' scores first, then a wider global
/// query when fewer than five entries came back.
/// </summary>
public class ScoreRetriever
{
	public event Action<List<ScoreEntry>> scoresLoaded;
	
	Action<ScoreEntry> _localPlayerHighscoreLoaded;
	List<ScoreEntry> _entries;
	String _currentLeaderboardID;
	bool _disableScopeIncrease;
	
	#region Initialization
	
	public ScoreRetriever(string leaderboardID, Action<ScoreEntry> localPlayerHighscoreLoaded)
	{
		_localPlayerHighscoreLoaded = localPlayerHighscoreLoaded;
		_disableScopeIncrease = false;
		_entries = new List<ScoreEntry>();
		_currentLeaderboardID = leaderboardID;
		// Subscribes to a static event, so CleanUp must be called or this instance stays
		// referenced and keeps receiving every leaderboard's results.
		GameCenterManager.scoresLoaded += OnScoresLoaded;
	}
	
	#endregion
	
	#region Public Methods
	
	public void LoadScores()
	{
		// Clearing and re-arming the scope increase lets a retriever be reused; without it a
		// second load would skip the global query.
		_entries.Clear();
		_disableScopeIncrease = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Starts with friends only (true) over ranks 1 to 100; OnScoresLoaded may follow up
			// with one global query.
			_RetrieveScores(true, GameCenterLeaderboardTimeScope.Week, 1, 100, _currentLeaderboardID);
		}
		else
		{
			_LoadMockData();
		}
	}
	
	void _LoadMockData()
	{
		int[] scores = {1, 2, 15, 32, 32};
		string[] displayNames = {"PlayerAlpha", "PlayerBravo", "PlayerCharlie", "PlayerDelta", "PlayerEcho"};
		string[] playerIDs = {"1234", "183082393", "89103201", "820312800", "3433822022"};
		
		for(int i = 0; i < 1; i++)
		{
		  // The loop runs once, so together with the two adds below the mock list holds three
		  // copies of the same player, which exercises duplicate removal.
		  ScoreEntry scoreEntry = new ScoreEntry(displayNames[i], scores[i], playerIDs[i], false, 1, SocialGamingManager.LEADERBOARD_EASY_LOCKDOWN);
		
		  _entries.Add(scoreEntry);
		}
		
		_entries.Add(new ScoreEntry(displayNames[0], scores[0], playerIDs[0], false, 1, SocialGamingManager.LEADERBOARD_EASY_LOCKDOWN));
		_entries.Add(new ScoreEntry(displayNames[0], scores[0], playerIDs[0], false, 1, SocialGamingManager.LEADERBOARD_EASY_LOCKDOWN));
		
		FilterEntries();
		SortEntries();
		CullEntries();
		TagLocalPlayer();
		
		if(scoresLoaded != null)
			scoresLoaded(_entries);
		
		if(_localPlayerHighscoreLoaded != null)
		{
			_localPlayerHighscoreLoaded(_entries.Find((x) => x.isLocalPlayer));
		}
	}
	
	public void CleanUp()
	{
		_localPlayerHighscoreLoaded = null; // remove references
		GameCenterManager.scoresLoaded -= OnScoresLoaded;
	}
	
	#endregion
	
	/*Parameters
	 * Friend: Pass true to get scores belonging to the authenticated local players friends or false
        to get scores belonging to all players.
       Scope: The time over which the scores are taken. Pass allTime for all scores, today for scores
        this day, or week for scores this week.
       Min: The minimum position (rank) of the scores. As a general rule, the value is 1.
       Max: The maximum position (rank) of the scores.*/
	void _RetrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope scope, int min, int max, string leaderboardID)
	{
		_currentLeaderboardID = leaderboardID;
		GameCenterBinding.retrieveScores(friendsOnly, scope, min, max, leaderboardID);
	}
	
	/// <summary>
	/// This can be invoked for any leaderboard query in the app, so results are ignored unless the
	/// first score's category matches the current board.
	/// </summary>
	void OnScoresLoaded(List<GameCenterScore> scores)
	{
		if(scoresLoaded != null || _localPlayerHighscoreLoaded != null)
		{
			if(scores.Count > 0)
			{
				GameCenterScore firstScore = scores[0];
				if(firstScore.category != _currentLeaderboardID)
				{
					// score from another leaderboard and this is incorrect
					return;	
				}
			}
			foreach(GameCenterScore score in scores)
			{
				// go through each score and make sure it doesn't already exist in the list
				// we will combine the scores into a list from this week and let ranking by
				// highest score
				if(ExistsInEntryList(score) == false)
				{
					// Entries are friends only while the first (friends) query is being handled;
					// after the flag is set, new entries come from the global query.
					bool isFriend = (!_disableScopeIncrease); // we are only loading friends scores now
					ScoreEntry entry = new ScoreEntry(score.alias, score.value, score.playerId, isFriend, score.rank, score.category);
					_entries.Add(entry);	
				}
			}
			
			// Fewer than five entries triggers exactly one global query; the flag stops a second
			// round-trip, and its result comes back into this method.
			if(_entries.Count < 5 && !_disableScopeIncrease)
			{
				_disableScopeIncrease = true;
				TagLocalPlayer();
				_RetrieveScores(false, GameCenterLeaderboardTimeScope.Week, getSearchRank(50), 100, _currentLeaderboardID);
			}
			else
			{
				TagLocalPlayer();
				// The local player may appear in both the friends and the global results; only the
				// last copy is kept before it is pulled out of the list.
				RemoveDuplicateEntriesForPlayerID(getLocalPlayerID());
				string plrID = getLocalPlayerID();
				ScoreEntry localPlrScore = _entries.Find((x) => x.playerID == plrID);
				if(localPlrScore != null)
				{
					_entries.Remove(localPlrScore);
				}
				// The local player's entry is removed here and re-added first by the ranking step,
				// so it is never counted among the neighbours above or below.
				OnFinishedLoadingWeeklyScores(localPlrScore);
			}
		}
	}
	
	// look at our entry list, see who else from the list exists on the rank 1-100
	// find the highest rank and go 50 above from there
	int getSearchRank(int range)
	{
		// The window is centred on the local player's rank, or on the first entry otherwise. For
		// example, rank 120 with range 50 gives a minimum of 70, and rank 30 clamps to 1.
		ScoreEntry highestRankEntry = _entries.Find((x) => (x.isLocalPlayer == true));
		if(highestRankEntry == null && _entries.Count > 0)
		{
			highestRankEntry = _entries[0];
		}
		if(highestRankEntry != null)
		{
			int min = highestRankEntry.rank;
			min -= range;
			if(min <= 0)
			{
				min = 1;
			}
			return min;
		}
		
		return 1;
	}
	
	#region Helper Methods
	
	bool ScoreIsFromLocalPlayer(GameCenterScore score)
	{
		return score.playerId == getLocalPlayerID();
	}
	
	bool ExistsInEntryList(GameCenterScore score)
	{
		if(_entries.Count == 0)
			return false;
		
		ScoreEntry entry = _entries.Find((x) => x.playerID == score.playerId);
		
		if(entry != null)
		{
			return true;
		}
		
		return false;
	}
	
	void OnFinishedLoadingWeeklyScores(ScoreEntry localPlrScore)
	{
		FilterEntries();
		RemoveDuplicateEntries();
		
		if(localPlrScore != null)
		{
			// Ties go below the player. Both lists are ascending before the reverse, so "above"
			// takes the nearest higher scores and "below" the nearest lower ones.
			List<ScoreEntry> aboveLocalPlayer = _entries.FindAll((x) => x.score > localPlrScore.score);
			List<ScoreEntry> belowLocalPlayer = _entries.FindAll((x) => x.score <= localPlrScore.score);
			
			// Sort the lists again	
			aboveLocalPlayer.Sort((x, y) => (x.score.CompareTo(y.score)));
			belowLocalPlayer.Sort((x, y) => (x.score.CompareTo(y.score)));
			// reverse the entries so the scores are descending
			belowLocalPlayer.Reverse();
			
			List<ScoreEntry> culledList = new List<ScoreEntry>();
			// make sure the local player is first
			culledList.Add(localPlrScore);
			
			ScoreEntry scoreEntry = GrabFriendOrTop(aboveLocalPlayer);
			if(scoreEntry != null)
			{
			  culledList.Add(scoreEntry);
				// grab another friend
				scoreEntry = GrabFriendOrTop(aboveLocalPlayer);
				if(scoreEntry != null)
				{
				 	culledList.Add(scoreEntry);
				}
			}
			
			scoreEntry = GrabFriendOrTop(belowLocalPlayer);
			if(scoreEntry != null)
			{
				culledList.Add(scoreEntry);
				// grab another friend
				scoreEntry = GrabFriendOrTop(belowLocalPlayer);
				if(scoreEntry != null)
				{
				 	culledList.Add(scoreEntry);
				}
			}
			
			// Fills up to five slots by alternating above and below, and stops once both lists are
			// empty, so fewer than five can remain.
			if(culledList.Count < 5)
			{
				// grab the records either from above or below until we have 5 spots
				bool isAbove = true;
				
				while(culledList.Count < 5)
				{
					ScoreEntry entry = null;
					if(isAbove)
					{
						entry = GrabFriendOrTop(aboveLocalPlayer);
					}
					else
					{
						entry = GrabFriendOrTop(belowLocalPlayer);
					}
					
					if(entry != null)
					{
						culledList.Add(entry);	
					}
					isAbove = !isAbove;
					
					if(aboveLocalPlayer.Count == 0 && belowLocalPlayer.Count == 0)
						break;
				}
			}
			
			// The culled list replaces the entries and is sorted again, so the local player ends
			// up at its score position rather than first.
			_entries = culledList;
			SortEntries();
			TagLocalPlayer();
		}
		else
		{
		  // local player score wasn't found, sort the list based on scores
		  SortEntries();
		  CullEntries();
		  TagLocalPlayer();
		}
	
		// ok, we've finished loading our weekly scores
		if(scoresLoaded != null)
			scoresLoaded(_entries);
		
		if(_localPlayerHighscoreLoaded != null)
		{
			_localPlayerHighscoreLoaded(_entries.Find((x) => x.isLocalPlayer));
		}
	}
	
	/// <summary>
	/// Removes what it returns, so repeated calls walk the list. A friend anywhere in the list wins
	/// over the head element.
	/// </summary>
	ScoreEntry GrabFriendOrTop(List<ScoreEntry> scores)
	{
		// try to get a friend first
	   ScoreEntry entry = scores.Find((x) => x.isFriend == true);
		if(entry == null)
		{
		  if(scores.Count > 0)
		  {
		     entry = scores[0];
		     scores.Remove(entry);		
			  return entry;
		  }
		  return null;
		}
		
		scores.Remove(entry);
		return entry;
	}
	
	void TagLocalPlayer()
	{
		string plrID = getLocalPlayerID();
		ScoreEntry localPlayer = _entries.Find((x) => x.playerID == plrID);
		if(localPlayer != null)
		{
	  	localPlayer.isLocalPlayer = true;
		}
	}
	
	void FilterEntries()
	{
		List<ScoreEntry> removeEntries = _entries.FindAll((x) => x.leaderboardID != _currentLeaderboardID );
			
		foreach(ScoreEntry entry in removeEntries)
		{
		  _entries.Remove(entry);
		}
	}
	
	void SortEntries()
	{
		_entries.Sort((x, y) => (x.score.CompareTo(y.score)));
		// Sorting ascending then reversing gives descending scores; equal scores end up in reverse
		// of their sorted order.
		_entries.Reverse();
	}
	
	void CullEntries()
	{
		RemoveDuplicateEntries();
		
		if(_entries.Count <= 5)
		{
			return;
		}
		
		string plrID = getLocalPlayerID();
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			plrID = "123493340";
		}
		
		List<ScoreEntry> localPlrScores = _entries.FindAll((x) => x.playerID == plrID);
		if(localPlrScores.Count == 0)
		{
			_entries = _entries.GetRange(0, Math.Min(5, _entries.Count));
			return;
		}
		int localPlrIdx = _entries.FindIndex((x) => x.playerID == plrID);
		if(localPlrIdx - 2 >= 0)
		{
			// Takes up to two entries above the local player and fills the rest below, capped at
			// five. For example, index 6 of 10 gives the range 4..8.
			_entries = _entries.GetRange(localPlrIdx - 2, Math.Min(5, _entries.Count - (localPlrIdx - 2)));
		}
		else if((localPlrIdx - 2) < 0)
		{
			_entries = _entries.GetRange(0, Math.Min(5, _entries.Count));
		}
	}
	
	void RemoveDuplicateEntries()
	{
		string plrID = getLocalPlayerID();
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			plrID = "123493340";
		}
		RemoveDuplicateEntriesForPlayerID(plrID);
		
		List<string> playerIDs = new List<string>();
		foreach(ScoreEntry entry in _entries)
		{
			playerIDs.Add(entry.playerID);
		}
		
		// IDs are copied first because RemoveDuplicateEntriesForPlayerID modifies _entries, and
		// enumerating the list directly would throw.
		foreach(string playerID in playerIDs)
		{
			RemoveDuplicateEntriesForPlayerID(playerID);
		}
	}
	
	void RemoveDuplicateEntriesForPlayerID(string plrID)
	{
		List<ScoreEntry> playerScores = _entries.FindAll((x) => x.playerID == plrID);
		if(playerScores.Count > 1)
		{
			for(int i = 0; i < playerScores.Count - 1; i++)
			{ // remove all scores but the last one
				_entries.Remove(playerScores[i]);	
			}
		}
	}
	
	string getLocalPlayerID()
	{
		string localPlrID = GameCenterBinding.playerIdentifier();
		
		// The nested ifs fall back to "1234" only in the Windows editor when no identifier is
		// available.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		if(string.IsNullOrEmpty(localPlrID))
			return "1234";
		
		return localPlrID;
	}
	#endregion
}
