using UnityEngine;

/// <summary>
/// Sits on the object tagged GameController: knows the level's game type and ends the run, handing
/// the final score on and opening the game-over screen.
/// </summary>
public class GameFlowControl : MonoBehaviour
{
    /// <summary>
    /// The game type of the level being played (or last played), kept equal to gameType.
    /// </summary>
    public static GameType CurrentGameType;

    public GameType gameType;
    public string gameOverScreen = "UI_GameOver";
    public float gameOverScreenDelay = 1f;

    /// <summary>
    /// True from the player's crash until a revive.
    /// </summary>
    [HideInInspector]
    public bool playerCrashed;

    private bool _ended;

    void Start()
    {
        CurrentGameType = gameType;
    }

    /// <summary>
    /// Ends the run once: the final score goes to the leaderboard, "GameHasEnded" is sent and the
    /// game-over screen opens after gameOverScreenDelay.
    /// </summary>
    public void EndGame()
    {
        if (_ended)
            return;
        _ended = true;
        CurrentGameType = gameType;

        GameObject keeper = GameObject.FindGameObjectWithTag("scoreKeeper");
        if (keeper != null)
        {
            keeper.GetComponent<ScoreData>().OnEndGame();
        }

        Messenger.Invoke("GameHasEnded");

        // A scene without a UI root has no screen manager, so there is no screen to open.
        if (ScreenManager.instance != null)
        {
            ScreenManager.instance.AddScreen(gameOverScreen, gameOverScreenDelay);
        }
    }

    public void OnPlayerCrash()
    {
        playerCrashed = true;
    }

    public void OnPlayerRevive()
    {
        playerCrashed = false;
    }
}
