/*
 * Exits the screen assigned in the inspector when clicked.
 */
using UnityEngine;

public class GenericExitButton : ButtonBase
{
    public GameScreen screen;

    protected override void _OnClick()
    {
        this.screen.ExitScreen();
    }
}
