/*
 * Retries the level: saves the difficulty shown on nextDifficulty if it differs from the stored
 * one, logs the retry, pops the screen and reloads the level.
 */
using UnityEngine;

public class GameOverRetryButton : ButtonBase
{
    public GameOverCycleDifficultyButton nextDifficulty;

    protected override void _OnClick()
    {
        DifficultyMode.DMode modepreference = DifficultyMode.GetDifficulty();
        if (this.nextDifficulty.GetCurrentDifficulty() != modepreference)
        {
            DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKey(), this.nextDifficulty.GetCurrentDifficulty());
        }
        SocialGamingManager.logEvent("retry_clicked", false);
        ScreenManager.instance.PopScreen();
        // loadedLevelName is the scene running now, so retry replays that same level.
        LoadScreenLogic.LoadLevel(Application.loadedLevelName);
    }
}
