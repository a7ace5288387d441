/*
 * Records whether a bonus round has started. If it has, then when the game ends, when the level is
 * left from pause, or when this component is disabled, the BrilliantDisguiseVolume parameter of
 * "music/all_themes" is set to 0.
 */
using UnityEngine;

public class RevertToThemeFromBonusRound : MonoBehaviour 
{
    public bool stayOnGameOver;
    private bool _roundStarted;

    void OnEnable()
    {
        Messenger.AddListener("BonusRoundStarted", BonusRoundStarted);
        // When stayOnGameOver is set, GameHasEnded is ignored, so the music is left alone at game
        // over; OnDisable uses the same condition when it removes the listener.
        if (!stayOnGameOver)
        {
            Messenger.AddListener("GameHasEnded", OnGameEnd);
        }
        Messenger.AddListener("LevelEndedFromPause", OnGameEnd);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("BonusRoundStarted", BonusRoundStarted);
        if (!stayOnGameOver)
        {
            Messenger.RemoveListener("GameHasEnded", OnGameEnd);
        }
        Messenger.RemoveListener("LevelEndedFromPause", OnGameEnd);

        // After a bonus round, disabling this component also lowers the volume, because the
        // listeners are gone from this point on.
        if (_roundStarted)
        {
            OnGameEnd();
        }
    }

    private void OnGameEnd()
    {
        if (_roundStarted && Fabric.EventManager.Instance != null)
        {
            Fabric.EventManager.Instance.SetParameter("music/all_themes", "BrilliantDisguiseVolume", 0, null);
        }
    }

    private void BonusRoundStarted()
    {
        _roundStarted = true;
    }
}
