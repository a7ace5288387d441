/*
 * Pops the top screen, then loads "MainMenu" through LoadScreenLogic.
 */
using UnityEngine;

public class GameOverMainButton : ButtonBase
{
    protected override void _OnClick()
    {
        ScreenManager.instance.PopScreen();
        LoadScreenLogic.LoadLevel("MainMenu");
    }
}
