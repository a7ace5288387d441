/*
 * Exits owningScreen on click and turns on ButtonBase's escape listening at Start.
 */
using UnityEngine;

public class BackButton : ButtonBase
{
    public GameScreen owningScreen;

    private void Start()
    {
        base.SetListenToEscape(true);
    }

    protected override void _OnClick()
    {
        this.owningScreen.ExitScreen();
    }
}
