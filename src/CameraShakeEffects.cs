using UnityEngine;

/// <summary>
/// Sits on a camera: shakes it around its resting place. It runs on the frame's time, not the game
/// clock, so it also shakes in a freeze frame.
/// </summary>
public class CameraShakeEffects : MonoBehaviour
{
    private Vector3 _restPosition;
    private float _magnitude;
    private float _duration;
    private float _timeLeft;

    /// <summary>
    /// Shakes by up to magnitude units, easing off to rest over duration seconds.
    /// </summary>
    public void ShakeCamera(float magnitude, float duration)
    {
        // A shake that starts during another keeps the first resting place.
        if (_timeLeft <= 0f)
        {
            _restPosition = transform.localPosition;
        }
        _magnitude = magnitude;
        _duration = duration;
        _timeLeft = duration;
    }

    void Update()
    {
        if (_timeLeft <= 0f)
            return;

        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            transform.localPosition = _restPosition;
            return;
        }

        float size = _magnitude * _timeLeft / _duration;
        transform.localPosition = _restPosition + new Vector3(Random.Range(-size, size), Random.Range(-size, size), 0f);
    }
}
