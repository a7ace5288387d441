/*
 * Saves the slider's value as the tilt sensitivity, then pops the top screen.
 */
using UnityEngine;

public class SetSensitivityButton : ButtonBase
{
    public UISlider slider;

    protected override void _OnClick()
    {
        TiltSensitivitySetting.SetTiltSetting(this.slider.sliderValue);
        ScreenManager.instance.PopScreen();
    }
}
