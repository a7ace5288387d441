using UnityEngine;

/// <summary>
/// Menu choices that outlive a level load: the level the player picked and whether it starts
/// fresh. Made on first use and kept across loads.
/// </summary>
public class UIState : MonoBehaviour
{
    private static UIState _instance;

    private string _levelToLoad = string.Empty;
    private bool _clearLevelData;

    public static UIState Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("UIState");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _instance = go.AddComponent<UIState>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Scene name of the level picked on the menu.
    /// </summary>
    public string LevelToLoad
    {
        get { return this._levelToLoad; }
        set { this._levelToLoad = value; }
    }

    /// <summary>
    /// True when the picked level should start without its saved checkpoints.
    /// </summary>
    public bool ClearLevelData
    {
        get { return this._clearLevelData; }
        set { this._clearLevelData = value; }
    }
}
