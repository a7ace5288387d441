/*
 * Shows unlocked awards over total awards for one game type, such as "3/10", on its UILabel. It
 * sets this at Start and again on each "ResetAllAchievements" message.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TotalAwardsCountLabel : MonoBehaviour
{
    public GameType gameType;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so a reset is heard even while the object
        // is inactive.
        Messenger.AddListener("ResetAllAchievements", new Callback(this.OnReset));
    }

    private void Start()
    {
        this.SetLabel();
    }

    private void SetLabel()
    {
        UILabel label = base.GetComponent<UILabel>();
        label.text = AwardManager.instance.GetTotalUnlockedAwards(this.gameType) + "/" + AwardManager.instance.GetTotalAwards(this.gameType);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("ResetAllAchievements", new Callback(this.OnReset));
    }

    private void OnReset()
    {
        this.SetLabel();
    }
}
