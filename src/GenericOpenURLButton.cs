/*
 * Logs an event named "clicked_" followed by the URL, then opens url through Application.OpenURL.
 */
using UnityEngine;

public class GenericOpenURLButton : ButtonBase
{
    public string url;

    protected override void _OnClick()
    {
        SocialGamingManager.logEvent("clicked_" + this.url, false);
        Application.OpenURL(this.url);
    }
}
