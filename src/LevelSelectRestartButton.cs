using UnityEngine;

/// <summary>
/// Starts the selected level from level select with ClearLevelData set, so the level starts fresh.
/// </summary>
public class LevelSelectRestartButton : MonoBehaviour
{
    public float nextScreenDelay = .5f;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnClick() //IMPORTANT, "OnSelect()" will NOT trigger.  Unity actually sends "OnClick()" and "OnPress()" to the script
    {
        // Sent first so the difficulty button stores the difficulty under the level's key before
        // the next screen appears.
        Messenger<string>.Invoke("OnLevelSelectStart", UIState.Instance.LevelToLoad);
        ScreenManager.instance.AddScreen("UI_AssumeThePosition", nextScreenDelay);
        SocialGamingManager.logEvent("selected_" + UIState.Instance.LevelToLoad, false);
        UIState.Instance.ClearLevelData = true;
    }
}
