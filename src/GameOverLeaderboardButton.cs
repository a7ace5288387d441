/*
 * Opens the leaderboard named by the ScoreData on the object tagged "scoreKeeper". If no such
 * object exists, the click does nothing.
 */
using UnityEngine;

public class GameOverLeaderboardButton : MonoBehaviour
{
    private void OnClick()
    {
        GameObject scoreKeeper = GameObject.FindGameObjectWithTag("scoreKeeper");
        if (scoreKeeper != null)
        {
            ScoreData scoreData = scoreKeeper.GetComponent<ScoreData>();
            SocialGamingManager.ShowLeaderboards(scoreData.leaderboardToSubmitTo);
        }
    }
}
