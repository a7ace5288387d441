/// <summary>
/// The tilt sensitivity steps offered by the calibration toggle; the names are shown on its label.
/// </summary>
public enum SensitivityEntry
{
    Slow,
    Normal,
    Hyper
}
