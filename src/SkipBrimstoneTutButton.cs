/*
 * Pops the top screen and loads the level stored in UIState.Instance.LevelToLoad.
 */
using UnityEngine;

public class SkipBrimstoneTutButton : ButtonBase
{
    private void Start()
    {
    }

    protected override void _OnClick()
    {
        ScreenManager.instance.PopScreen();
        LoadScreenLogic.LoadLevel(UIState.Instance.LevelToLoad);
    }
}
