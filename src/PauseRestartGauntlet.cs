/*
 * From pause, restarts the current scene from the beginning, announcing the level's end, then
 * unfreezing and resuming.
 */
using UnityEngine;

public class PauseRestartGauntlet : ButtonBase
{
    protected override void _OnClick()
    {
        Messenger.Invoke("LevelEndedFromPause");

        //dump the checkpoint data - the user wants to restart
        var key = CheckpointMonitor.GetRuntimeKey();
        // Replaces the stored runtime checkpoint data with an empty JSON object before the reload.
        PlayerPrefs.SetString(key, "{}");

        SocialGamingManager.logEvent("pause_restart_clicked", false);

        ScreenManager.instance.PopScreen();
        Freezer.ClearFreezeStack();
        LoadScreenLogic.LoadLevel(Application.loadedLevelName);

        PauseWaiter.ResumeWithDelay(0f);
    }
}
