using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the level centred in the scroll view, stores it as the level to load, and locks the boss
/// level until enough awards are earned.
/// </summary>
public class LevelSelectListener : MonoBehaviour
{
    public UICenterOnChild center;
    public List<GameObject> unlockedTargets;
    public List<GameObject> lockedTargets;
    public List<GameObject> permaLocked;
    public UILabel unlockLabel;

    /// <summary>
    /// Written in Awake, before any Start, so a centred level chosen later replaces it rather than
    /// being overwritten.
    /// </summary>
    public string defaultInitialLevel = "Lockdown";		//this can be filled in via the editor, for testing purposes

    private GameObject _centeredObject;
    private string _bossLvl = "DotBotFortress";
    /// <summary>
    /// Awards needed to unlock the boss level.
    /// </summary>
    private int _medalThreshold = 9;

    void Awake()
    {
        //First off, create above threshold.  everything shown - can end up at any level
        //create below threshold.  everything shown, but boss level is locked - min at lockdown.

        //set default (first, so it doesn't end up overriding the default and the test wasted)
        UIState.Instance.LevelToLoad = defaultInitialLevel;
    }

    // Use this for initialization
    void Start()
    {
        _centeredObject = center.centeredObject;
        int unlocks = AwardManager.instance.GetTotalUnlockedAwards();
        if (unlocks < _medalThreshold)
        {
            foreach (GameObject obj in permaLocked)
                obj.SetActive(false);

            int toGo = _medalThreshold - unlocks;
            if (toGo == 1)
            {
                unlockLabel.text = "Earn " + (_medalThreshold - unlocks) + " more achievement.";
            }
            else
            {
                unlockLabel.text = "Earn " + (_medalThreshold - unlocks) + " more achievements.";
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // Polls each frame because the centred child changes without an event; only a change
        // triggers an update.
        if (_centeredObject != center.centeredObject)
        {
            UpdateLevelSelect(center.centeredObject);
            _centeredObject = center.centeredObject;
        }
    }

    private void UpdateLevelSelect(GameObject obj)
    {
        LevelSelectTag tag = obj.GetComponent<LevelSelectTag>();

        //tell the level select state, that a new one was selected
        UIState.Instance.LevelToLoad = tag.levelName;
        // Sent after LevelToLoad is set, so the checkpoint viewer reads the new level.
        Messenger.Invoke("SelectedLevel_Changed");

        if (tag.levelName == _bossLvl)
        {
            int unlocks = AwardManager.instance.GetTotalUnlockedAwards();
            if (unlocks >= _medalThreshold)
            {
                //unlock
                UnlockLevel();
            }
            else
            {
                //lock
                LockLevel();
            }
        }
        else
        {
            UnlockLevel();
        }
    }

    private void LockLevel()
    {
        foreach (GameObject target in lockedTargets)
        {
            target.SetActive(true);
        }

        foreach (GameObject target in unlockedTargets)
        {
            target.SetActive(false);
        }
    }

    private void UnlockLevel()
    {
        foreach (GameObject target in lockedTargets)
        {
            target.SetActive(false);
        }

        foreach (GameObject target in unlockedTargets)
        {
            target.SetActive(true);
        }
    }
}
