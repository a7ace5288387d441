/*
 * At scene start, sets the player's lives from the entry matching the stored difficulty and keeps
 * only one spawner group. Easy activates the easy group and destroys the normal one; Normal and
 * Hard both use the normal group. Each checkpoint clear resets lives to that entry's count, and
 * the chosen group's CheckpointMonitor is kept in currentMonitor.
 */
using System;
using UnityEngine;

public class DifficultyModeSetup : MonoBehaviour
{
    public GameObject easySpawners;
    public GameObject normalSpawners;

    [Serializable]
    public class DifficultyEntry
    {
        public DifficultyMode.DMode mode;
        public int lives;
    }

    public System.Collections.Generic.List<DifficultyEntry> entries; 

	// Use this for initialization
	void Awake () 
    {
        // Find returns null when no entry has the current mode, so entries needs one entry for
        // each difficulty in use.
        var maxLives = GetLivesForDifficulty();
        var go = GameObject.FindGameObjectWithTag("Player");
        var plrController = go.GetComponent<PlayerControl>();
        plrController.SetLives(maxLives);

        var mode = DifficultyMode.GetDifficulty();
        if (mode == DifficultyMode.DMode.Easy)
        {
            Destroy(normalSpawners);
            currentMonitor = easySpawners.GetComponent<CheckpointMonitor>();
            easySpawners.SetActive(true);
        }
        else
        {
            Destroy(easySpawners);
            normalSpawners.SetActive(true);
            currentMonitor = normalSpawners.GetComponent<CheckpointMonitor>();
        }
	}

    void OnEnable()
    {
        Messenger.AddListener(CheckpointMonitor.MSG_CHECKPOINT_CLEARED, OnCheckpoint);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(CheckpointMonitor.MSG_CHECKPOINT_CLEARED, OnCheckpoint);
    }

    private void OnCheckpoint()
    {
        // Lives are restored to the full count for the difficulty, not incremented.
        var plrController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        var mode = DifficultyMode.GetDifficulty();
        var entry = entries.Find(x => x.mode == mode);
        plrController.SetLives(entry.lives);
    }

    public int GetLivesForDifficulty()
    {
        var mode = DifficultyMode.GetDifficulty();

        var entry = entries.Find(x => x.mode == mode);
        return entry.lives;
    }

    public static int GetMaxLivesForDifficulty()
    {
        // Returns 0 when no object is tagged GameController; the tagged object must carry this
        // component.
        var go = GameObject.FindGameObjectWithTag("GameController");
        if (go != null)
        {
            var comp = go.GetComponent<DifficultyModeSetup>();
            return comp.GetLivesForDifficulty();
        }

        return 0;
    }

    [HideInInspector]
    public CheckpointMonitor currentMonitor;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
