using UnityEngine;

/// <summary>
/// Stored player preferences for the level buttons (1 = on, off by default).
/// </summary>
public static class Preferences
{
    public const string CLASSIC_OLDSCHOOL = "classicOldSchool";
    public const string CODERED_OLDSCHOOL = "codeRedOldSchool";

    /// <summary>
    /// The classic button picks the old-school classic level.
    /// </summary>
    public static bool IsClassicOldSchool()
    {
        return PlayerPrefs.GetInt(CLASSIC_OLDSCHOOL, 0) == 1;
    }

    /// <summary>
    /// The Code Red button picks the old-school Code Red level.
    /// </summary>
    public static bool IsCodeRedOldSchool()
    {
        return PlayerPrefs.GetInt(CODERED_OLDSCHOOL, 0) == 1;
    }
}
