using UnityEngine;

/// <summary>
/// Gives the real (unscaled) time of the frame, for things that must move while the game clock
/// is stopped.
/// </summary>
public class IndependentTimeScale : MonoBehaviour
{
    private float _lastTime;
    private float _delta;

    /// <summary>
    /// Real seconds since the previous frame; the first reader in a frame works it out, so the
    /// order of Updates does not matter.
    /// </summary>
    public float realTimeDelta
    {
        get
        {
            UpdateRealTimeDelta();
            return _delta;
        }
    }

    void OnEnable()
    {
        _lastTime = Time.realtimeSinceStartup;
        _delta = 0f;
    }

    void Update()
    {
        UpdateRealTimeDelta();
    }

    private void UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        if (now != _lastTime)
        {
            _delta = Mathf.Max(0f, now - _lastTime);
            _lastTime = now;
        }
    }
}
