using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every award of the game: the AwardDataComponents among its children. Unlocks are stored
/// in PlayerPrefs under "award" + id; the awards unlocked this session are kept in memory, so the
/// manager stays across level loads and only the first one lives.
/// </summary>
public class AwardManager : MonoBehaviour
{
    public static AwardManager instance;
    public static string AWARD_KEY = "award";

    private List<int> _unlockedThisSession = new List<int>();

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Looked up every time, so awards added after this object woke up are counted too.
    /// </summary>
    private AwardDataComponent[] GetAwards()
    {
        return gameObject.GetComponentsInChildren<AwardDataComponent>(true);
    }

    public AwardDataComponent GetAwardDataForID(int id)
    {
        foreach (AwardDataComponent award in GetAwards())
        {
            if (award.awardID == id)
                return award;
        }

        return null;
    }

    public bool IsAwardUnlocked(int id)
    {
        return PlayerPrefs.GetInt(AWARD_KEY + id, 0) == 1;
    }

    /// <summary>
    /// Stores the unlock and counts it for this session; false when the award is unknown or was
    /// already unlocked.
    /// </summary>
    public bool UnlockAward(int id)
    {
        AwardDataComponent award = GetAwardDataForID(id);
        if (award == null || IsAwardUnlocked(id))
            return false;

        PlayerPrefs.SetInt(AWARD_KEY + id, 1);
        PlayerPrefs.Save();
        award.isViewed = false;
        _unlockedThisSession.Add(id);
        return true;
    }

    /// <summary>
    /// The awards unlocked this session whose medal the results screen has not shown yet.
    /// </summary>
    public List<int> GetAwardsUnlockedThisSession()
    {
        return _unlockedThisSession.FindAll(x =>
        {
            AwardDataComponent award = GetAwardDataForID(x);
            return award != null && !award.isViewed;
        });
    }

    public int GetTotalAwards(GameType type)
    {
        return System.Array.FindAll(GetAwards(), x => x.gameType == type).Length;
    }

    public int GetTotalUnlockedAwards()
    {
        return System.Array.FindAll(GetAwards(), x => IsAwardUnlocked(x.awardID)).Length;
    }

    public int GetTotalUnlockedAwards(GameType type)
    {
        return System.Array.FindAll(GetAwards(), x => x.gameType == type && IsAwardUnlocked(x.awardID)).Length;
    }

    /// <summary>
    /// Locks every award again, forgets this session's unlocks and tells the labels to refresh.
    /// </summary>
    public void ResetAllAwards()
    {
        foreach (AwardDataComponent award in GetAwards())
        {
            PlayerPrefs.SetInt(AWARD_KEY + award.awardID, 0);
            award.isViewed = false;
        }

        PlayerPrefs.Save();
        _unlockedThisSession.Clear();
        Messenger.Invoke("ResetAllAchievements");
    }
}
