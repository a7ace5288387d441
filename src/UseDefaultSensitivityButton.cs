/*
 * Moves the slider to TiltSensitivitySetting.DEFAULT without saving it. Storing the value is left
 * to a save step such as SetSensitivityButton.
 */
using UnityEngine;

public class UseDefaultSensitivityButton : MonoBehaviour
{
    public UISlider slider;

    private void OnClick()
    {
        this.slider.sliderValue = TiltSensitivitySetting.DEFAULT;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
