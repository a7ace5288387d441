using UnityEngine;

/// <summary>
/// Sits on the camera: a white overlay that flashes in full and fades out over the flash's
/// duration. It fades on the frame's time, not the game clock, so it also fades in a freeze frame.
/// </summary>
public class CameraWhiteFlash : MonoBehaviour
{
    /// <summary>
    /// How white the view is: 1 at the flash, 0 when it has faded.
    /// </summary>
    public float flashAlpha;
    private float _duration;

    public void FlashWhite(float duration)
    {
        flashAlpha = 1f;
        _duration = duration;
    }

    void Update()
    {
        if (flashAlpha <= 0f)
            return;

        flashAlpha = _duration > 0f ? Mathf.Max(0f, flashAlpha - Time.deltaTime / _duration) : 0f;
    }
}
