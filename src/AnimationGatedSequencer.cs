using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TinyJSON;
using System.Linq;

/// <summary>
/// Plays the animations of each gate in turn, waiting each entry's delay, and moves to the next
/// gate once the gate has played playCount times; the last gate repeats forever.
/// </summary>
public class AnimationGatedSequencer : MonoBehaviour 
{
    [Tooltip("This is not used for anything. Purely for personal organization")]
    public string sequencerName = string.Empty;
    public float initialDelay = 1f;
    public List<AnimationGate> gateList;

    private float timeTilNextAnimation;
    private int currentGateIndex;
    private int currentIndex;
    private AnimDataEntry _lastEntryPlayed;
    private Animation _lastComponentPlayed;

	// Use this for initialization
	void Start () 
    {
        timeTilNextAnimation = initialDelay;
        
        // gateList must hold at least one gate, and each gate's animation list at least one entry,
        // or the indexing here and in Update throws.
        AnimationGate currGate = gateList[currentGateIndex];
        var collection = gateList[currentGateIndex].animationList;

        // check and shuffle incoming spawns
        if (currGate.shuffleList)
        {
            GameUtils.Shuffle(collection);
        }
	}

    void Update()
    {
        timeTilNextAnimation -= TimeManager.deltaTime;
        if (timeTilNextAnimation <= 0)
        {
            PlayItem();
            // The wait is read before MoveToNextItem, so it is the delay after the item just
            // played, not the next one.
            timeTilNextAnimation = gateList[currentGateIndex].animationList[currentIndex].delayTilNextAnimation;
            MoveToNextItem();
        }
    }

    private void PlayItem()
    {
        var gate = gateList[currentGateIndex];
        var comp = gate.animationComponent;
        var indexedItem = gateList[currentGateIndex].animationList[currentIndex];

        var animName = indexedItem.animation;
        // attempt to stop previous item BEFORE playing it
        if (_lastEntryPlayed != null && _lastEntryPlayed.stopOnAdvance)
        {
            var clip = _lastComponentPlayed.GetClip(_lastEntryPlayed.animation);
            if (clip.wrapMode == WrapMode.Loop)
            {
                _lastComponentPlayed.Stop(_lastEntryPlayed.animation);
            }
        }

        // PlayQueued waits for what is already playing on the component, so playback can lag
        // behind the timer.
        comp.PlayQueued(animName);

        // increment counter
        gateList[currentGateIndex].PlayedAnims++;

        _lastEntryPlayed = indexedItem;
        _lastComponentPlayed = comp;
    }


    private void MoveToNextItem()
    {
        // expire/increment gate
        if (gateList[currentGateIndex].PlayedAnims >= gateList[currentGateIndex].playCount)
        {
            // advance the gate.
            currentGateIndex++;

            // if gate count -exceeds list count, reset to final spawn action
            if (currentGateIndex >= gateList.Count)
            {
                currentGateIndex = gateList.Count - 1;
            }
            // reset anim index
            currentIndex = 0;

            // reset gate's played count to 0
            gateList[currentGateIndex].PlayedAnims = 0;
        }
        else
        {
            currentIndex++;
            var gate = gateList[currentGateIndex];
            var collection = gateList[currentGateIndex].animationList;

            // make sure we have space to advance
            if (currentIndex >= collection.Count)
            {
                // see if we can restart the list from the gate
                if (gate.loopList)
                {
                    // restart at 0
                    currentIndex = 0;

                    // shuffle?
                    if (gate.shuffleList)
                    {
                        GameUtils.Shuffle(collection);
                    }
                }
                else
                {
                    // A non-looping list stays on its last entry and repeats it until the gate's
                    // playCount is reached.
                    currentIndex = collection.Count - 1;
                }
            }
        }
    }

    public IDictionary SerializeToJSON()
    {
        // Only the two indexes are saved; played counts and shuffle order start fresh on load.
        return new Dictionary<string, int>() { {"gateIndex", currentGateIndex},{"spawnIndex", currentIndex}};
    }

    public void DeserializeFromJSON(Variant table)
    {
        currentGateIndex = (int)table["gateIndex"];
        currentIndex = (int)table["spawnIndex"];

        // the current gate has its checkpoint flag active; so we advance to the next away from it
        if (gateList[currentGateIndex].checkpointGate)
        {
            currentGateIndex++;
            // past the last gate, stay on the final one
            if (currentGateIndex >= gateList.Count)
            {
                currentGateIndex = gateList.Count - 1;
            }
            // start at the beginning of the gate
            currentIndex = 0;
        }
    }

    [System.Serializable]
    public class AnimationGate
    {
        public Animation animationComponent;

        public bool loopList = false;
        public bool shuffleList = false;
        public int playCount;
        public bool checkpointGate;
        public List<AnimDataEntry> animationList;

        private int playedAnims;
        
        public int PlayedAnims { get { return playedAnims; } set { playedAnims = value; } }
    }

    [System.Serializable]
    public class AnimDataEntry
    {
        public Animation _animComp;
        public int _selectedClipIndex;
        public string animation;
        
        public bool stopOnAdvance;
        public float delayTilNextAnimation = 1f;
    }
}
