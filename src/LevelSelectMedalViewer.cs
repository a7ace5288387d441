using UnityEngine;

/// <summary>
/// Used in the level select screen.  Place this on the parent object of all the level select medals, on its flavor text perhaps.  The medals
/// should have their locked/unlocked versions in here.  This class has a reference to each difficulty and the proper version of the medal
/// based on its award and difficulty (from the AwardManager).  The extra text lets the player know which medal they should shoot for in the
/// results page and on the level select screen
/// </summary>
public class LevelSelectMedalViewer : MonoBehaviour
{
    /// <summary>
    /// One medal per difficulty; mode is stored but GetEntry picks the entry by field name.
    /// </summary>
    [System.Serializable]
    public class MedalViewEntry
    {
        public int awardID;
        public DifficultyMode.DMode mode;
    }

    public GameObject lockedObj;
    public GameObject unlockedObj;

    public LevelSelectCycleDifficultyButton difficultyButton;

    public MedalViewEntry easy;
    public MedalViewEntry normal;
    public MedalViewEntry hard;

    private bool _inited = false;

    //tween times in seconds: the active medal grows in, the inactive one shrinks away
    private float _scaleUpDuration = .3f;
    private float _scaleDownDuration = .2f;

    void Start()
    {
    }

    private void Init()
    {
        OnDifficultyUpdate();
        _inited = true;
    }

    void OnEnable()
    {
        Messenger.AddListener("LevelSelectDifficultyCycled", OnDifficultyUpdate);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("LevelSelectDifficultyCycled", OnDifficultyUpdate);
    }

    void Update()
    {
        if (!_inited)
            Init();
    }

    /// <summary>
    /// Same swap as the results viewer but always animated. Easy, normal and hard must be assigned
    /// or reading awardID throws.
    /// </summary>
    private void OnDifficultyUpdate()
    {
        MedalViewEntry entry = GetEntry(difficultyButton.GetCurrentDifficulty());

        //tween

        bool isUnlocked = AwardManager.instance.IsAwardUnlocked(entry.awardID);
        if (isUnlocked)
        {
            bool isNotActive = !unlockedObj.activeSelf;
            if (isNotActive)
            {
                Transform t = unlockedObj.transform;

                //the "active" medal should be the unlocked one
                t.localScale = Vector3.zero;
                unlockedObj.SetActive(true);

                Go.to(t, _scaleUpDuration, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(_scaleDownDuration));
            }

            bool isLockedActive = lockedObj.activeSelf;
            if (isLockedActive)
            {
                Transform t = lockedObj.transform;

                t.localScale = Vector3.one;
                // The locked object is deactivated only after the 0.2 s shrink, so a fast second
                // cycle can restart this tween.
                Go.to(t, _scaleDownDuration, new GoTweenConfig().scale(.01f).setEaseType(GoEaseType.BackIn).onComplete((tween) => { lockedObj.SetActive(false); }));
            }
        }
        else
        {
            bool isActive = unlockedObj.activeSelf;
            if (isActive)
            {
                Transform t = unlockedObj.transform;

                t.localScale = Vector3.one;
                Go.to(t, _scaleDownDuration, new GoTweenConfig().scale(.01f).setEaseType(GoEaseType.BackIn).onComplete((tween) => { unlockedObj.SetActive(false); }));
            }

            bool isLockedActive = lockedObj.activeSelf;
            if (!isLockedActive)
            {
                Transform t = lockedObj.transform;

                t.localScale = Vector3.zero;
                lockedObj.SetActive(true);

                // Starts after the 0.2 s shrink of the other medal so only one medal is visible at
                // a time.
                Go.to(t, _scaleUpDuration, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut).setDelay(_scaleDownDuration));
            }
        }
    }

    private MedalViewEntry GetEntry(DifficultyMode.DMode mode)
    {
        switch(mode)
        {
            case DifficultyMode.DMode.Easy:
                return easy;
            case DifficultyMode.DMode.Normal:
                return normal;
            case DifficultyMode.DMode.Hard:
                return hard;
            // Unknown difficulty values fall back to the easy medal.
            default:
                return easy;
        }
    }
}
