/*
 * Each click asks ScreenManager to add the screen named targetScreenName, passing delay along.
 */
using UnityEngine;

public class GenericGoToScreenButton : ButtonBase
{
    public string targetScreenName;
    public float delay;

    protected override void _OnClick()
    {
        ScreenManager.instance.AddScreen(this.targetScreenName, this.delay);
    }
}
