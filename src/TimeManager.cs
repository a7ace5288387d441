using UnityEngine;

/// <summary>
/// The game clock that moving things read: the frame's time, but 0 while the game is paused or a
/// freeze frame is on. Made on first use and kept across level loads.
/// </summary>
public class TimeManager : MonoBehaviour
{
    private static TimeManager _instance;

    /// <summary>
    /// Real time (Time.realtimeSinceStartup) at which the last freeze frame ends.
    /// </summary>
    internal float freezeEndTime;

    public static TimeManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "TimeManager";
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TimeManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The same pause flag as PauseManager.instance.isPaused.
    /// </summary>
    public static bool isPaused
    {
        get { return PauseManager.instance.isPaused; }
        set { PauseManager.instance.isPaused = value; }
    }

    public static float deltaTime
    {
        get
        {
            bool frozen = Time.realtimeSinceStartup < instance.freezeEndTime;
            return (isPaused || frozen) ? 0f : Time.deltaTime;
        }
    }

    /// <summary>
    /// Scales a per-frame factor (meant for 60 frames a second) to this frame's game time, e.g.
    /// friction 0.98 over two 60th-second frames gives 0.98 squared.
    /// </summary>
    public float GetGeometricScalar(float factor)
    {
        return Mathf.Pow(factor, deltaTime * 60f);
    }
}
