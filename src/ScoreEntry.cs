/*
 * Holds one leaderboard row. isLocalPlayer starts false and is set afterwards. formattedScore
 * groups digits without decimals under the current culture, e.g. 1234567 becomes 1,234,567 in
 * en-US.
 */
using UnityEngine;

public class ScoreEntry
{
    public long score;
    public int rank;
    public string displayName;
    public string playerID;
    public bool isLocalPlayer;
    public string leaderboardID;
    public bool isFriend;

    public ScoreEntry(string displayName, long score, string playerID, bool friend, int scoreRank, string boardID)
    {
        this.score = score;
        this.displayName = displayName;
        this.playerID = playerID;
        rank = scoreRank;
        isLocalPlayer = false;
        leaderboardID = boardID;
        isFriend = friend;
    }

    public string formattedScore
    {
        get { return score.ToString("n0"); }
    }
}
