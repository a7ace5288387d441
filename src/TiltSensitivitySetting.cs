using UnityEngine;

/// <summary>
/// The stored tilt sensitivity: a 0..1 value (0.5 by default) that the slider and the Slow /
/// Normal / Hyper toggle both edit. A tilt is scaled by 1 + adjust * value on each axis.
/// </summary>
public static class TiltSensitivitySetting
{
    public const string PREF_KEY = "tiltSensitivity";
    public const float DEFAULT = 0.5f;

    public static float xAdjust = 1f;
    public static float yAdjust = 1f;

    public static float GetTiltSetting()
    {
        return PlayerPrefs.GetFloat(PREF_KEY, DEFAULT);
    }

    public static void SetTiltSetting(float value)
    {
        PlayerPrefs.SetFloat(PREF_KEY, Mathf.Clamp01(value));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The step nearest the stored value.
    /// </summary>
    public static SensitivityEntry GetTiltIndexSetting()
    {
        float value = GetTiltSetting();
        if (value < 0.25f)
        {
            return SensitivityEntry.Slow;
        }
        if (value > 0.75f)
        {
            return SensitivityEntry.Hyper;
        }
        return SensitivityEntry.Normal;
    }

    /// <summary>
    /// Slow stores 0, Normal 0.5 and Hyper 1.
    /// </summary>
    public static void SetTiltSetting(SensitivityEntry entry)
    {
        if (entry == SensitivityEntry.Slow)
        {
            SetTiltSetting(0f);
        }
        else if (entry == SensitivityEntry.Hyper)
        {
            SetTiltSetting(1f);
        }
        else
        {
            SetTiltSetting(DEFAULT);
        }
    }
}
