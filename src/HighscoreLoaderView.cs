/*
 * Shows the best score for one game type at the difficulty chosen on the level-select button. Each
 * difficulty change first shows the cached PlayerPrefs value, then starts a ScoreRetriever for the
 * matching online leaderboard, whose entry replaces the label if one arrives. Only one retriever
 * lives at a time; it is cleaned up when replaced and when this object is destroyed.
 */
using UnityEngine;

public class HighscoreLoaderView : MonoBehaviour
{
    public GameType gameType;
    public LevelSelectCycleDifficultyButton difficultyButton;
    public UILabel label;

    private ScoreRetriever _retriever;

    void Start()
    {
        OnDifficultyUpdate();
    }
	
    void Update()
    {
	
    }

    private void OnEnable()
    {
        Messenger.AddListener("LevelSelectDifficultyCycled", OnDifficultyUpdate);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("LevelSelectDifficultyCycled", OnDifficultyUpdate);
    }

    private void OnDestroy()
    {
        if (_retriever != null)
        {
            _retriever.CleanUp();
        }
    }

    private void OnDifficultyUpdate()
    {
        DifficultyMode.DMode difficulty = difficultyButton.GetCurrentDifficulty();
        GameLeaderboard board = SocialGamingManager.MapToLeaderboard(gameType, difficulty);


        //try to load something from cache while waiting for the online one
        long score = PlayerPrefs.GetInt("highscore" + board);
        // The cache key is "highscore" followed by the leaderboard value as text; an absent key
        // reads as 0.
        UpdateLabel(score);

        LoadOnlineScores();
    }

    private void LoadOnlineScores()
    {
        if (_retriever != null)
        {
            _retriever.CleanUp();
            _retriever = null;
        }

        DifficultyMode.DMode difficulty = difficultyButton.GetCurrentDifficulty();
        GameLeaderboard board = SocialGamingManager.MapToLeaderboard(gameType, difficulty);

        _retriever = new ScoreRetriever(SocialGamingManager.GetLeaderboardID(board), (ScoreEntry entry) =>
        {
            if (entry != null)
            {
                UpdateLabel(entry.score);
            }
        });

        _retriever.LoadScores();
    }

    private void UpdateLabel(long score)
    {
        Transform t = transform;
        // The text changes only at the flattened midpoint, after 0.2 s, so the new score never
        // shows before the label grows back.
        Go.to(t, 0.2f, new GoTweenConfig().scale(new Vector3(1f, .01f, 1f)).setEaseType(GoEaseType.BackIn).onComplete((tween) =>
            {
                label.text = "Highscore: " + score.ToString("n0");

                Go.to(t, 0.2f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut));
            }));
    }
}
