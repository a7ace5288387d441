using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the weekly ranking of this game type's board (for the stored difficulty of the loaded
/// level) when it starts, then announces itself with "onFinishedLoadingLeaderboard".
/// </summary>
public class LeaderboardModel : MonoBehaviour
{
    public GameType gameTypeLeaderboard;

    private ScoreRetriever _retriever;
    private ScoreEntry _localPlayerHighscore;

    void Start()
    {
        GameLeaderboard board = SocialGamingManager.MapToLeaderboard(gameTypeLeaderboard, DifficultyMode.GetDifficulty());

        // The ranking comes back through scoresLoaded, set before the load starts.
        _retriever = new ScoreRetriever(SocialGamingManager.GetLeaderboardID(board), null);
        _retriever.scoresLoaded += OnScoresLoaded;
        _retriever.LoadScores();
    }

    /// <summary>
    /// A load still running when this object goes away is dropped.
    /// </summary>
    void OnDestroy()
    {
        if (_retriever != null)
        {
            _retriever.CleanUp();
            _retriever = null;
        }
    }

    private void OnScoresLoaded(List<ScoreEntry> entries)
    {
        _retriever.CleanUp();
        _retriever = null;

        _localPlayerHighscore = entries.Find(x => x.isLocalPlayer);
        Messenger<LeaderboardModel>.Invoke("onFinishedLoadingLeaderboard", this);
    }

    /// <summary>
    /// The local player's weekly entry on this board, or null when the board has none or is not
    /// loaded yet.
    /// </summary>
    public ScoreEntry GetLocalPlayerHighscore()
    {
        return _localPlayerHighscore;
    }
}
