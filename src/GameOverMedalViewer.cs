using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used in the Results page.  Drop this script on the parent object of all the results medals, with
/// the proper medals added to each object.  The one that is assigned should show off the player's current
/// collection, based on the difficulty.  The locked obj is the version of the medal that is shown if the
/// player has not earned it.  The unlocked version is used if the player has earned it.
/// 
/// This class uses the AwardManager to determine the proper status to display, based on the current level and
/// difficulty.
/// </summary>
public class GameOverMedalViewer : MonoBehaviour
{
    /// <summary>
    /// One serialized entry per medal slot; only the award ID is read, to ask the AwardManager
    /// whether that medal is unlocked.
    /// </summary>
    [System.Serializable]
    public class MedalViewEntry
    {
        public int awardID;
    }

    /// <summary>
    /// Maps a level to the three award IDs shown for each difficulty, so one viewer can serve every
    /// level listed in the inspector.
    /// </summary>
    [System.Serializable]
    public class LevelMedalsEntry
    {
        public GameType level;
        public MedalViewEntry easy;
        public MedalViewEntry normal;
        public MedalViewEntry hard;

        /// <summary>
        /// True when the ID matches any of the three difficulties; used to tell whether this viewer
        /// shows a medal earned this session.
        /// </summary>
        public bool ContainsID(int id)
        {
            if (easy.awardID == id)
                return true;
            if (normal.awardID == id)
                return true;
            if (hard.awardID == id)
                return true;

            return false;
        }
    }

    public GameObject lockedObj;
    public GameObject unlockedObj;

    public GameOverCycleDifficultyButton difficultyButton;

    public AwardType awardType;
    public List<LevelMedalsEntry> levels;

    [HideInInspector]
    public bool hideOnFirstCycle;

    private bool _inited = false;

    //tween times in seconds: the active medal grows in, the inactive one shrinks away
    private float _scaleUpDuration = .3f;
    private float _scaleDownDuration = .2f;

    /// <summary>
    /// Start is left empty; setup waits for the first Update so the difficulty button is ready
    /// before it is read.
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Shows the current state with the animated path, then sets the flag so this runs once.
    /// </summary>
    private void Init()
    {
        OnDifficultyUpdate();
        _inited = true;
    }

    private void OnEnable()
    {
        Messenger.AddListener("GameOverDifficultyCycled", OnDifficultyUpdate);
        Messenger<AwardType>.AddListener(MedalSlammerScreen.MSG_FINISHED_SLAM, OnFinishedSlam);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("GameOverDifficultyCycled", OnDifficultyUpdate);
        Messenger<AwardType>.RemoveListener(MedalSlammerScreen.MSG_FINISHED_SLAM, OnFinishedSlam);
    }

    void Update()
    {
        if (!_inited)
            Init();
    }

    /// <summary>
    /// Every MedalSlammerScreen sends this message, so only the matching award type reacts, and it
    /// snaps into place without a tween because the slam animation already played.
    /// </summary>
    private void OnFinishedSlam(AwardType award)
    {
        if (award == awardType)
            ShowMedalStatus(false);
    }

    /// <summary>
    /// Clearing hideOnFirstCycle after the first refresh means a newly earned medal stays hidden
    /// only until the first refresh, which the slam screen or a difficulty cycle triggers.
    /// </summary>
    private void OnDifficultyUpdate()
    {
        ShowMedalStatus(true);
        hideOnFirstCycle = false;
    }

    private void ShowMedalStatus(bool animated)
    {
        // No entry means the current level is not in the levels list; the medal objects are then
        // left exactly as they are.
        MedalViewEntry entry = GetEntry(difficultyButton.GetCurrentDifficulty());
        if (entry == null)
            return;

        //tween

        bool isUnlocked = AwardManager.instance.IsAwardUnlocked(entry.awardID);
        // While hideOnFirstCycle is set, an unlocked medal is drawn as locked, so the slam
        // animation can reveal it later.
        if (isUnlocked && !hideOnFirstCycle)
        {
            bool isNotActive = !unlockedObj.activeSelf;
            if (isNotActive)
            {
                Transform t = unlockedObj.transform;

                if (animated)
                {
                    //the "active" medal should be the unlocked one
                    t.localScale = Vector3.zero;
                    unlockedObj.SetActive(true);
                    // The grow tween waits _scaleDownDuration seconds, the same time as the shrink
                    // tween of the other medal, so the two never overlap on screen.
                    Go.to(t, _scaleUpDuration, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(_scaleDownDuration));
                }
                else
                {
                    t.localScale = Vector3.one;
                    unlockedObj.SetActive(true);
                }
            }

            bool isLockedActive = lockedObj.activeSelf;
            if (isLockedActive)
            {
                Transform t = lockedObj.transform;

                if (animated)
                {
                    t.localScale = Vector3.one;
                    // The object is deactivated only in the tween callback, so activeSelf stays
                    // true while it shrinks; a second refresh during that 0.2 s will start the
                    // shrink again.
                    Go.to(t, _scaleDownDuration, new GoTweenConfig().scale(.01f).setEaseType(GoEaseType.BackIn).onComplete((tween) => { lockedObj.SetActive(false); }));
                }
                else
                {
                    // The instant path also leaves the scale at 0.01, matching the end state of
                    // the tween.
                    t.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    lockedObj.SetActive(false);
                }
            }
        }
        else
        {
            bool isActive = unlockedObj.activeSelf;
            if (isActive)
            {
                Transform t = unlockedObj.transform;

                if (animated)
                {
                    t.localScale = Vector3.one;
                    Go.to(t, _scaleDownDuration, new GoTweenConfig().scale(.01f).setEaseType(GoEaseType.BackIn).onComplete((tween) => { unlockedObj.SetActive(false); }));
                }
                else
                {
                    t.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    unlockedObj.SetActive(false);
                }
            }

            bool isLockedActive = lockedObj.activeSelf;
            if (!isLockedActive)
            {
                Transform t = lockedObj.transform;

                if (animated)
                {
                    t.localScale = Vector3.zero;
                    lockedObj.SetActive(true);
                    Go.to(t, _scaleUpDuration, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(_scaleDownDuration));
                }
                else
                {
                    t.localScale = Vector3.one;
                    lockedObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the entry for the level being played and the given difficulty; an unknown
    /// difficulty value falls back to the easy entry, and a level missing from the list returns
    /// null.
    /// </summary>
    private MedalViewEntry GetEntry(DifficultyMode.DMode mode)
    {
        GameType lvl = GameFlowControl.CurrentGameType;
        LevelMedalsEntry levelEntry = levels.Find(x => x.level == lvl);

        if (levelEntry != null)
        {
            switch(mode)
            {
                case DifficultyMode.DMode.Easy:
                    return levelEntry.easy;
                case DifficultyMode.DMode.Normal:
                    return levelEntry.normal;
                case DifficultyMode.DMode.Hard:
                    return levelEntry.hard;
                default:
                    return levelEntry.easy;
            }
        }
        
        return null;
    }

    /// <summary>
    /// True when any of the given IDs belongs to any level of this viewer; an empty list returns
    /// false.
    /// </summary>
    public bool ContainsID(List<int> ids)
    {
        foreach(int id in ids)
        {
            int levelIndex = levels.FindIndex(x => x.ContainsID(id));
            if (levelIndex >= 0)
            {
                return true;
            }
        }

        return false;
    }
}
