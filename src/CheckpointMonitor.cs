/*
 * Saves level progress per level and difficulty in PlayerPrefs as JSON: a cleared-checkpoint count
 * plus per-spawner state keyed by child object name. OnEnable restores that state into matching
 * child SpawnerComponents and then starts listening for checkpoint clears. Each clear rewrites the
 * whole record, Start reports the restored count through the level-loaded message, and the finish
 * line overwrites the record with an empty object.
 */
using TinyJSON;
using UnityEngine;
using System.Collections;

public class CheckpointMonitor : MonoBehaviour
{
    public static string MSG_CHECKPOINT_CLEARED = "Checkpointcleared";
    public static string MSG_FINISH_LINE_CLEARED = "finishLineReached";

    public bool Finished { get { return _finished; } }
    public int CheckpointCount { get { return _checkpointsCleared; } }

    /// <summary>
    /// Searches direct children only and returns the first exact name match; null means no such
    /// child, or a child without a SpawnerComponent.
    /// </summary>
    private SpawnerComponent GetChildWithName(string name)
    {
        var length = transform.childCount;
        for (int i = 0; i < length; i++)
        {
            Transform trans = transform.GetChild(i);
            if (trans.gameObject.name == name)
            {
                return trans.gameObject.GetComponent<SpawnerComponent>();
            }
        }

        return null;
    } 

	void Start () 
    {
        // raise message so the music switching script triggers well on level start
        if (_checkpointsCleared == 0)
        {
            // Start runs after OnEnable, so this is the count just loaded: zero means a fresh run,
            // and any other value means a resume.
            Messenger<CheckpointTag, int>.Invoke(StartingPrefabSelector.MSG_ONLOADEDLEVEL, CheckpointTag.Start, 0);
        }
        else
        {
            Messenger<CheckpointTag, int>.Invoke(StartingPrefabSelector.MSG_ONLOADEDLEVEL, CheckpointTag.Checkpoint, _checkpointsCleared);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void Awake()
    {
        Messenger.AddListener(MSG_FINISH_LINE_CLEARED, OnFinishLineReached);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MSG_FINISH_LINE_CLEARED, OnFinishLineReached);
    }

    /// <summary>
    /// The key is level name, difficulty name and suffix; for example, level "Cave" on Normal gives
    /// "CaveNormal_checkpoints".
    /// </summary>
    public static string GetRuntimeKey()
    {
        return Application.loadedLevelName + DifficultyMode.GetDifficulty() + "_checkpoints";
    }

    /// <summary>
    /// Same key shape, but the difficulty comes from that level's own stored setting, not the
    /// loaded level's.
    /// </summary>
    private static string GetRuntimeKey(string lvlName)
    {
        return lvlName + DifficultyMode.GetDifficultyWithLevelName(lvlName) + "_checkpoints";
    }

    public static void ClearCheckpointData()
    {
        ClearCheckpointData(Application.loadedLevelName);
    }

    public static void ClearCheckpointData(string lvlName)
    {
        var key = GetRuntimeKey(lvlName);
        // An empty JSON object, so a later load finds neither spawners nor a count and starts from
        // zero.
        PlayerPrefs.SetString(key, "{}");
    }

    void OnEnable()
    {
        var key = GetRuntimeKey();
        var json = PlayerPrefs.GetString(key, "{}");

        var table = JSON.Load(json);
        if (table.ContainsKey("spawners"))
        {
            var spawners = table["spawners"];
            // Each entry maps a child name to that spawner's saved table; names with no matching
            // child are skipped.
            foreach (var pair in (spawners as ProxyObject))
            {
                var name = pair.Key;
                var value = pair.Value;

                var singleSpawner = GetChildWithName(name);
                if (singleSpawner != null)
                {
                    singleSpawner.DeserializeFromJSON(value);
                }
            }
        }

        if (table.ContainsKey("checkpointcount"))
        {
            _checkpointsCleared = (int)table["checkpointcount"];
        }

        // Listening starts only after the restore, so a clear here builds on the loaded count.
        Messenger.AddListener(MSG_CHECKPOINT_CLEARED, CheckpointCleared);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MSG_CHECKPOINT_CLEARED, CheckpointCleared);
    }

    private void OnFinishLineReached()
    {
        // clear PlayerPrefs for checkpoint data in this level
        var key = GetRuntimeKey();
        var asJson = JSON.Dump(new Hashtable(), false);
        PlayerPrefs.SetString(key, asJson);
        PlayerPrefs.Save();
        _finished = true;

        GauntletAwardListener.UnlockFinishedAward();
    }

    private bool _finished;
    private int _checkpointsCleared;
    private void CheckpointCleared()
    {
        // Each clear saves a full snapshot: the new count plus every child spawner's state, under
        // its object name.
        _checkpointsCleared++;

        var data = new Hashtable();
        data.Add("checkpointcount", _checkpointsCleared);
        
        // get all the spawners to serialize their data
        var spawners = gameObject.GetComponentsInChildren<SpawnerComponent>();

        var spawnerData = new Hashtable();
        data.Add("spawners", spawnerData);
        
        foreach (var spawner in spawners)
        {
            // Hashtable.Add throws if two spawners share an object name.
            spawnerData.Add(spawner.gameObject.name, spawner.SerializeToJSON());
        }
        
        var key = GetRuntimeKey();
        var asJson = JSON.Dump(data, false);
        PlayerPrefs.SetString(key, asJson);
        PlayerPrefs.Save();
    }
}
