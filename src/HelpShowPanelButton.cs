/*
 * Sends "helpPanelButtonClicked" with panelIndex, which HelpPanelsHandler uses to pick the panel
 * to show.
 */
using UnityEngine;

public class HelpShowPanelButton : ButtonBase
{
    public int panelIndex;

    protected override void _OnClick()
    {
        Messenger<int>.Invoke("helpPanelButtonClicked", this.panelIndex);
    }
}
