using UnityEngine;

/// <summary>
/// Destroys its object after timeToLive seconds of game time (TimeManager.deltaTime).
/// </summary>
public class DestroyObjectAfterElapsedTime : MonoBehaviour
{
    public float timeToLive = 1f;
    private float _timeLeft;

    /// <summary>
    /// Public so that pooled objects, which skip Start on reuse, can restart the timer.
    /// </summary>
    public void Start()
    {
        _timeLeft = timeToLive;
    }

    void Update()
    {
        _timeLeft -= TimeManager.deltaTime;
        if (_timeLeft <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
