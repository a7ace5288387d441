/// <summary>
/// Clears the freeze frames started by FreezeFrameScript.FreezeGame.
/// </summary>
public static class Freezer
{
    /// <summary>
    /// Ends every freeze at once, so the game clock runs again this frame.
    /// </summary>
    public static void ClearFreezeStack()
    {
        TimeManager.instance.freezeEndTime = 0f;
    }
}
