using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyJSON;

/// <summary>
/// A spawner who takes a spawnlist and randomly spawns out prefabs via its spawn vector
/// </summary>
public class SpawnerComponent : MonoBehaviour {

    [System.Serializable]
    public class SpawnerDataEntry
    {
        public GameObject prefab;
        //this is the time to wait until TO spawn the next prefab
        public float delayTilNextPrefab = 1.0f;
    }

    [System.Serializable]
    public class SpawnerGate
    {
        public bool loopSpawnList;
        public bool shuffleList;
        public int spawnCount;
        public bool checkpointGate;
        public List<SpawnerDataEntry> spawnList;

        //current spwwned!
        private int spawnedUnits;

        public int SpawnedUnits
        {
            get { return spawnedUnits; }
            set { spawnedUnits = value; }
        }
    }

    public float initialDelay = 1.0f;
    public List<SpawnerGate> gateList;

    private float timeTilNextSpawn;
    private int currentGateIndex;
    private int currentIndex;
    private bool isCheckpointedSpawner;

	// Use this for initialization
    void Awake()
    {
        isCheckpointedSpawner = false;

        foreach (SpawnerGate gate in gateList)
        {
            if(gate.checkpointGate)
            {
                isCheckpointedSpawner = true;
                break;
            }
        }
    }
	void Start () 
    {
        timeTilNextSpawn = initialDelay;

        SpawnerGate gate = gateList[currentGateIndex];
        List<SpawnerDataEntry> spawnList = gateList[currentGateIndex].spawnList;

        if (gate.shuffleList)
        {
            GameUtils.Shuffle<SpawnerDataEntry>(spawnList);
        }
	}
	
	// Update is called once per frame
	void Update () {
        timeTilNextSpawn -= TimeManager.deltaTime;
	    if (timeTilNextSpawn <= 0)
        {
            SpawnItem();
            // The delay read is that of the item just spawned, before the index moves on.
            timeTilNextSpawn = gateList[currentGateIndex].spawnList[currentIndex].delayTilNextPrefab;
            MoveToNextItem();
        }
	}

    private void SpawnItem()
    {
        GameObject spawnMe = gateList[currentGateIndex].spawnList[currentIndex].prefab;
        Instantiate(spawnMe);
        gateList[currentGateIndex].SpawnedUnits++;
    }

    private void MoveToNextItem()
    {
        // A gate ends after spawnCount spawns, counted across loops of its list, not after one
        // pass through it.
        if (gateList[currentGateIndex].SpawnedUnits >= gateList[currentGateIndex].spawnCount)
        {
            //receedy for next gate.
            currentGateIndex++;
            // Past the last gate the final gate is restarted from its first item with a reset
            // count rather than stopping.
            if (currentGateIndex >= gateList.Count)
            {
                //no more gates. we'll stay here
                currentGateIndex = gateList.Count - 1;
            }

            // The next gate's list is not shuffled here, only in Start and when a list loops.
            currentIndex = 0;
            gateList[currentGateIndex].SpawnedUnits = 0;
        }
        else
        {
            currentIndex++;

            SpawnerGate gate = gateList[currentGateIndex];
            List<SpawnerDataEntry> spawnList = gateList[currentGateIndex].spawnList;
            if (currentIndex >= spawnList.Count)
            {
                //back to the start!
                if (gate.loopSpawnList)
                {
                    currentIndex = 0;

                    //lets reshuffle this section!
                    if (gate.shuffleList)
                    {
                        GameUtils.Shuffle<SpawnerDataEntry>(spawnList);
                    }
                }
                else
                {
                    //we're done spawning. stay here...
                    currentIndex = spawnList.Count-1;
                }
            }
        }
        
    }

    /// <summary>
    /// Skips the rest of the current gate; the given delay replaces whatever wait was pending.
    /// </summary>
    public void AdvanceToNextGate(float delay)
    {
        timeTilNextSpawn = delay;

        currentGateIndex++;
        if (currentGateIndex >= gateList.Count)
        {
            //no more gates. we'll stay here
            currentGateIndex = gateList.Count - 1;
        }

        currentIndex = 0;
        gateList[currentGateIndex].SpawnedUnits = 0;
    }

    public IDictionary SerializeToJSON()
    {
        // Saves only positions and the current gate's count; shuffled order and the timer are not
        // kept.
        return new System.Collections.Generic.Dictionary<string, int>()
        {
            {"gateIndex", currentGateIndex},
            {"spawnIndex", currentIndex},
            {"spawnedUnits", gateList[currentGateIndex].SpawnedUnits}
        };
    }

    public void DeserializeFromJSON(Variant table)
    {
        // The monitor restores in its OnEnable, before this spawner's Awake has found its checkpoint gates.
        Awake();
        currentGateIndex = (int)table["gateIndex"];
        currentIndex = (int)table["spawnIndex"];

        int spawnCounter = 0;
        // An older save without spawnedUnits loads as zero spawned.
        if (table.ContainsKey("spawnedUnits"))
        {
            spawnCounter = (int)table["spawnedUnits"];
        }
        gateList[currentGateIndex].SpawnedUnits = spawnCounter;

        //since we're always saving the current section's index, we need to make sure we're always moving to the next section in the load.

        //examine if the current gate index is a checkpoint. if so, we always start at the beginning of the next section.
        if (gateList[currentGateIndex].checkpointGate)
        {
            currentGateIndex++;
            if (currentGateIndex >= gateList.Count)
            {
                //no more gates. we'll stay here
                currentGateIndex = gateList.Count - 1;
            }
            currentIndex = 0;
            spawnCounter = 0;
        }
        //if we're a checkpoint and are not at checkpoint, rewind to last checkpoint and then start at the beginning of the next section
        else if (!gateList[currentGateIndex].checkpointGate && isCheckpointedSpawner)
        {
            //rewind to previous checkpoint....
            while (currentGateIndex >= 0 && !gateList[currentGateIndex].checkpointGate)
            {
                currentGateIndex--;
            }

            currentGateIndex++;

            //then start at the beginning of the next section
            currentIndex = 0;            
            gateList[currentGateIndex].SpawnedUnits = 0;
        }
    }
}
