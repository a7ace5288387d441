/*
 * Sets the UISlider on the same object to the stored tilt sensitivity at Start.
 */
using UnityEngine;

public class SensitivitySetter : MonoBehaviour
{
    private UISlider slider;

    private void Start()
    {
        this.slider = base.gameObject.GetComponent<UISlider>();
        this.slider.sliderValue = TiltSensitivitySetting.GetTiltSetting();
    }
}
