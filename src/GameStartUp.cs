using UnityEngine;

/// <summary>
/// Level loading for the load screen.
/// </summary>
public static class GameStartUp
{
    /// <summary>
    /// Starts loading the level in the background; the load screen yields on the result.
    /// </summary>
    public static AsyncOperation LoadLevelAsync(string levelName)
    {
        return Application.LoadLevelAsync(levelName);
    }
}
