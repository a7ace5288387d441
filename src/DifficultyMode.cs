/*
 * Stores each level's difficulty in PlayerPrefs as an integer under the level name plus "_diff",
 * and keeps a separate level-select index.
 */
using UnityEngine;

public static class DifficultyMode
{
    public static string GetDifficultyKey()
    {
        return Application.loadedLevelName + "_diff";
    }

    public static string GetDifficultyKeyWithLevelName(string lvlName)
    {
        return lvlName + "_diff";
    }

    public static DMode GetDifficulty()
    {
        return GetDifficulty(GetDifficultyKey());
    }

    public static DMode GetDifficultyWithLevelName(string lvlName)
    {
        return GetDifficulty(GetDifficultyKeyWithLevelName(lvlName));
    }

    public static DMode GetDifficulty(string key)
    {
        // An unset key defaults to 1, i.e. Normal; stored values outside 0 to 2 also fall back to
        // Normal.
        int mode = PlayerPrefs.GetInt(key, 1);
        switch (mode)
        {
            case 0:
                return DMode.Easy;
            case 1:
                return DMode.Normal;
            case 2:
                return DMode.Hard;
        }

        return DMode.Normal;
    }

    public static void SetDifficulty(string key, DMode mode)
    {
        // The int cast relies on the enum order Easy=0, Normal=1, Hard=2, which matches the switch
        // in GetDifficulty.
        PlayerPrefs.SetInt(key,(int)mode);
        PlayerPrefs.Save();
    }

    private static string LVL_SELECT_DIFF_KEY = "lvlSelect_difficulty";
    public static void SetLevelSelectDifficulty(int modeIndex)
    {
        // Stored as a raw index rather than a DMode, and read back with default 1.
        PlayerPrefs.SetInt(LVL_SELECT_DIFF_KEY, modeIndex);
    }

    public static int GetLevelSelectDifficultyIndex()
    {
        return PlayerPrefs.GetInt(LVL_SELECT_DIFF_KEY, 1);
    }

    public enum DMode
    {
        Easy, Normal, Hard
    }
}
