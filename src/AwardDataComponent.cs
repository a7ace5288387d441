using UnityEngine;

/// <summary>
/// One award of the game, placed as a child of the AwardManager. Its unlocked state is kept by the
/// AwardManager in PlayerPrefs; the viewed flag only lasts for this session.
/// </summary>
public class AwardDataComponent : MonoBehaviour
{
    public int awardID;                 //the ID used by GauntletAwardListener and the medal viewers
    public GameType gameType;
    public string displayName;          //shown in the achievement toast
    public string gameCenterID;         //reported to Game Center; empty reports nothing

    [HideInInspector]
    public bool isViewed;               //set when the results screen queues this medal's slam

    /// <summary>
    /// Stops the results screen from showing this medal's unlock again this session.
    /// </summary>
    public void MarkAsViewed()
    {
        isViewed = true;
    }
}
