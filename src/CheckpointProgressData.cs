/*
 * Reads the saved checkpoint count for any level and difficulty without loading that level,
 * building the same key shape CheckpointMonitor writes; a missing or cleared record yields zero.
 */
using TinyJSON;
using UnityEngine;

public class CheckpointProgressData
{
    public int checkpointCount;
    public string lvlName;
    public DifficultyMode.DMode mode;

    public static CheckpointProgressData GetData(string level, DifficultyMode.DMode difficulty)
    {
        var key = level + difficulty + "_checkpoints";
        var json = PlayerPrefs.GetString(key, "{}");
        var table = JSON.Load(json);


        int checkpointCount = 0;
        if(table.ContainsKey("checkpointcount"))
        {
            checkpointCount = (int) table["checkpointcount"];
        }

        return new CheckpointProgressData(){checkpointCount = checkpointCount, lvlName = level, mode = difficulty};
    }
}
