/*
 * When its jewel is lit, this stores "CodeRed", or "CodeRed_oldschool" if the old-school
 * preference is set. It logs the matching event and opens "UI_AssumeThePosition" after
 * nextScreenDelay.
 */
using UnityEngine;

public class CodeRedButton : ButtonBase
{
    public float nextScreenDelay = 0.5f;

    protected override void _OnClick()
    {
        if (this.IsLit())
        {
            UIState.Instance.LevelToLoad = "CodeRed";
            if (Preferences.IsCodeRedOldSchool())
            {
                UIState.Instance.LevelToLoad = "CodeRed_oldschool";
                SocialGamingManager.logEvent("selected_codered_oldschool", false);
            }
            else
            {
                SocialGamingManager.logEvent("selected_codered", false);
            }
            ScreenManager.instance.AddScreen("UI_AssumeThePosition", this.nextScreenDelay);
        }
    }

    private bool IsLit()
    {
        // A button with no JewelDimmer on itself or its children is always treated as lit.
        JewelDimmer dimmer = base.gameObject.GetComponentInChildren<JewelDimmer>();
        if (dimmer != null)
        {
            return dimmer.IsLit();
        }
        return true;
    }
}
