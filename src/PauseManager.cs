using UnityEngine;

/// <summary>
/// Holds the game's pause state; TimeManager.isPaused reads and writes the same flag. Made on
/// first use and kept across level loads.
/// </summary>
public class PauseManager : MonoBehaviour
{
    private static PauseManager _instance;

    public bool isPaused;

    public static PauseManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "PauseManager";
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PauseManager>();
            }
            return _instance;
        }
    }
}
