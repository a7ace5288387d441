/*
 * Starts the Brimstone pinball level only when its jewel is lit and the Brimstone DLC purchase
 * count is above zero. It stores the level name, logs the choice and opens "UI_AssumeThePosition"
 * after nextScreenDelay.
 */
using UnityEngine;

public class BrimstonePinballButton : ButtonBase
{
    public float nextScreenDelay = 0.5f;

    protected override void _OnClick()
    {
        if (this.IsLit() && (Unibiller.GetPurchaseCount(DLCConstants.DLC_BRIMSTONE) > 0))
        {
            UIState.Instance.LevelToLoad = "BrimstonePinball";
            SocialGamingManager.logEvent("selected_brimstonepinball", false);
            ScreenManager.instance.AddScreen("UI_AssumeThePosition", this.nextScreenDelay);
        }
    }

    private bool IsLit()
    {
        // With no JewelDimmer on this object or its children, the button counts as lit.
        JewelDimmer dimmer = base.gameObject.GetComponentInChildren<JewelDimmer>();
        if (dimmer != null)
        {
            return dimmer.IsLit();
        }
        return true;
    }
}
