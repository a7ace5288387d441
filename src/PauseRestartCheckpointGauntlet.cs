/*
 * From pause, reloads the current scene with its checkpoint data kept, clears the freeze stack and
 * resumes play with no delay.
 */
using UnityEngine;

public class PauseRestartCheckpointGauntlet : ButtonBase
{
    protected override void _OnClick()
    {
        SocialGamingManager.logEvent("pause_retry_checkpoint_clicked", false);

        ScreenManager.instance.PopScreen();
        LoadScreenLogic.LoadLevel(Application.loadedLevelName);

        //remove freeze from stack
        Freezer.ClearFreezeStack();

        PauseWaiter.ResumeWithDelay(0f);
    }
}
