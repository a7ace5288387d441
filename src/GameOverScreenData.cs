/*
 * Fills the game-over screen each time it is enabled. The comma-formatted score and the
 * leaderboard game type come from the ScoreData on the "scoreKeeper" object, and a view event is
 * logged. On Start it asks for a review when the plugin says to.
 */
using UnityEngine;

public class GameOverScreenData : MonoBehaviour
{
    public UILabel scoreLabel;
    public LeaderboardModel model;

    private void OnEnable()
    {
        GameObject scoreKeeper = GameObject.FindGameObjectWithTag("scoreKeeper");
        // Without a scoreKeeper, the label and the model keep their previous values.
        if (scoreKeeper != null)
        {
            ScoreData scoreData = scoreKeeper.GetComponent<ScoreData>();
            this.scoreLabel.text = scoreData.commaNumber(scoreData.score);
            this.model.gameTypeLeaderboard = scoreData.BoardModel.gameTypeLeaderboard;
            SocialGamingManager.logEvent("view_gameOver", false);
        }
    }

    private void Start()
    {
        if (ReviewRequestPlugin.ShouldAskForReview())
        {
            ReviewRequestPlugin.AskForReview();
        }
    }
}
