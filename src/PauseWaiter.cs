using UnityEngine;

/// <summary>
/// Ends the pause after a delay of real time and sends "GameUnpaused".
/// </summary>
public class PauseWaiter : MonoBehaviour
{
    private float _resumeTime;

    /// <summary>
    /// The waiter is kept across level loads, so a restart from the pause screen still unpauses;
    /// it checks from the next frame on.
    /// </summary>
    public static void ResumeWithDelay(float delay)
    {
        GameObject go = new GameObject();
        go.name = "PauseWaiter";
        DontDestroyOnLoad(go);
        go.AddComponent<PauseWaiter>()._resumeTime = Time.realtimeSinceStartup + delay;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup < _resumeTime)
            return;

        TimeManager.isPaused = false;
        Messenger.Invoke("GameUnpaused");
        Destroy(gameObject);
    }
}
