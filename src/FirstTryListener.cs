/*
 * Tracks whether the level was started from its beginning rather than resumed from a checkpoint,
 * and unlocks the first-try award at the finish line only in that case.
 */
using UnityEngine;

public class FirstTryListener : MonoBehaviour
{
    private bool _firstTryValid;
	// Use this for initialization
	void Awake () 
    {
        // Counts as valid until the level-loaded message says otherwise.
        _firstTryValid = true;
	}

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnEnable()
    {
        Messenger<CheckpointTag, int>.AddListener(StartingPrefabSelector.MSG_ONLOADEDLEVEL, OnStartLevel);
        Messenger.AddListener(CheckpointMonitor.MSG_FINISH_LINE_CLEARED, OnFinishLineReached);
    }

    void OnDisable()
    {
        Messenger<CheckpointTag,int>.RemoveListener(StartingPrefabSelector.MSG_ONLOADEDLEVEL, OnStartLevel);
        Messenger.RemoveListener(CheckpointMonitor.MSG_FINISH_LINE_CLEARED, OnFinishLineReached);
    }

    private void OnStartLevel(CheckpointTag tag, int checkpointCount)
    {
        // The level-loaded message carries Start for a fresh run, or Checkpoint with the cleared
        // count for a resume.
        if (tag == CheckpointTag.Start)
        {
            _firstTryValid = true;
        }
        else
        {
            _firstTryValid = false;
        }
    }

    private void OnFinishLineReached()
    {
        if (_firstTryValid)
        {
            GauntletAwardListener.UnlockFirstTryAward();
        }
    }
}
