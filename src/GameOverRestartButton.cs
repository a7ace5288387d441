/*
 * Restarts the current scene from the game-over screen, after saving the difficulty picked on the
 * cycle button, clearing checkpoint data and logging the retry.
 */
using UnityEngine;

public class GameOverRestartButton : ButtonBase
{
    public GameOverCycleDifficultyButton nextDifficulty;

    protected override void _OnClick()
    {
        var currDif = DifficultyMode.GetDifficulty();
        // The difficulty is written only when the button's choice differs from the current one.
        if (nextDifficulty.GetCurrentDifficulty() != currDif)
            DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), nextDifficulty.GetCurrentDifficulty());

        CheckpointMonitor.ClearCheckpointData();
        SocialGamingManager.logEvent("retry_clicked", false);

        ScreenManager.instance.PopScreen();
        LoadScreenLogic.LoadLevel(Application.loadedLevelName);
    }
}
