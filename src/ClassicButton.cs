/*
 * When its jewel is lit, this picks "Lockdown" or, once "tutcomplete" is set and the old-school
 * preference is on, "Classic_oldschool". It then opens "UI_AssumeThePosition" after
 * nextScreenDelay and logs which variant the preference names.
 */
using UnityEngine;

public class ClassicButton : ButtonBase
{
    public float nextScreenDelay = 0.5f;

    protected override void _OnClick()
    {
        if (this.IsLit())
        {
            int tutComplete = PlayerPrefs.GetInt("tutcomplete", 0);
            // With "tutcomplete" still 0, "Lockdown" is loaded whatever the old-school preference
            // is, while the logged event still follows that preference.
            if (tutComplete == 0)
            {
                UIState.Instance.LevelToLoad = "Lockdown";
            }
            else
            {
                UIState.Instance.LevelToLoad = "Lockdown";
                if (Preferences.IsClassicOldSchool())
                {
                    UIState.Instance.LevelToLoad = "Classic_oldschool";
                }
            }
            ScreenManager.instance.AddScreen("UI_AssumeThePosition", this.nextScreenDelay);
            if (Preferences.IsClassicOldSchool())
            {
                SocialGamingManager.logEvent("selected_classic_oldschool", false);
            }
            else
            {
                SocialGamingManager.logEvent("selected_classic", false);
            }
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
