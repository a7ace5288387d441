using UnityEngine;

/// <summary>
/// Freeze frames: the game clock (TimeManager.deltaTime) stops for some seconds of real time.
/// </summary>
public static class FreezeFrameScript
{
    /// <summary>
    /// Stops the game clock for duration real seconds; overlapping freezes last until the last
    /// one ends.
    /// </summary>
    public static void FreezeGame(float duration)
    {
        TimeManager manager = TimeManager.instance;
        manager.freezeEndTime = Mathf.Max(manager.freezeEndTime, Time.realtimeSinceStartup + duration);
    }
}
