/*
 * Each click moves tilt sensitivity to the next of Slow, Normal and Hyper, saves it through
 * TiltSensitivitySetting and shows its ToString text on buttonLabel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CalibrationToggleButton : MonoBehaviour
{
    private List<SensitivityEntry> _entries;
    public UILabel buttonLabel;

    private string GetButtonName()
    {
        return TiltSensitivitySetting.GetTiltIndexSetting().ToString();
    }

    private void OnClick()
    {
        SensitivityEntry tiltIndexSetting = TiltSensitivitySetting.GetTiltIndexSetting();
        int index = this._entries.FindIndex(delegate (SensitivityEntry x) {
            return x == tiltIndexSetting;
        });
        // FindIndex returns −1 when the stored setting is not in the list, so the increment lands
        // on 0 (Slow). From Hyper, index 2 becomes 3 and wraps to 0.
        index++;
        if (index >= this._entries.Count)
        {
            index = 0;
        }
        TiltSensitivitySetting.SetTiltSetting(this._entries[index]);
        this.buttonLabel.text = this.GetButtonName();
    }

    private void Start()
    {
        this._entries = new List<SensitivityEntry>();
        this._entries.Add(SensitivityEntry.Slow);
        this._entries.Add(SensitivityEntry.Normal);
        this._entries.Add(SensitivityEntry.Hyper);
        this.buttonLabel.text = this.GetButtonName();
    }

    private void Update()
    {
    }
}
