using UnityEngine;

/// <summary>
/// Opens the leaderboard that the scene's score keeper submits to.
/// </summary>
public class GameOverLeaderboardButton : MonoBehaviour
{
    private void OnClick()
    {
        GameObject obj2 = GameObject.FindGameObjectWithTag("scoreKeeper");
        // Does nothing when no object has the "scoreKeeper" tag.
        if (obj2 != null)
        {
            ScoreData component = obj2.GetComponent<ScoreData>();
            SocialGamingManager.ShowLeaderboards(component.leaderboardToSubmitTo);
        }
    }
}
