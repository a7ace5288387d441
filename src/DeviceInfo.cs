using UnityEngine;

/// <summary>
/// What the game needs to know about the device; every flag starts false, as on a desktop player.
/// </summary>
public static class DeviceInfo
{
    /// <summary>
    /// No bloom or colour curves on this device.
    /// </summary>
    public static bool IsLowShaderGraphics = false;
    /// <summary>
    /// No cinematic letterbox on this device.
    /// </summary>
    public static bool IsLowGraphics = false;
    /// <summary>
    /// An iPad: loads the -hd loading scene.
    /// </summary>
    public static bool IsOniPad = false;
    /// <summary>
    /// A small phone screen: warning borders are sized from the camera view.
    /// </summary>
    public static bool IsOnThreeInchScreen = false;
}
