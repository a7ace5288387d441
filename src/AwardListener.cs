using UnityEngine;

/// <summary>
/// Entry point for unlocking an award from gameplay code.
/// </summary>
public static class AwardListener
{
    /// <summary>
    /// A new unlock is stored by the AwardManager, reported to Game Center and shown as a toast; an
    /// award that is already unlocked (or unknown) does nothing.
    /// </summary>
    public static void UnlockAward(int id)
    {
        if (AwardManager.instance == null || !AwardManager.instance.UnlockAward(id))
            return;

        AwardDataComponent award = AwardManager.instance.GetAwardDataForID(id);
        SocialGamingManager.SubmitAwardData(award.gameCenterID, 100f);
        Messenger<string>.Invoke("ShowAchievementToast", award.displayName);
    }
}
