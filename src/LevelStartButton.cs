using UnityEngine;

/// <summary>
/// Same start sequence as the restart button, but leaves level data in place.
/// </summary>
public class LevelStartButton : MonoBehaviour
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
        Messenger<string>.Invoke("OnLevelSelectStart", UIState.Instance.LevelToLoad);
        ScreenManager.instance.AddScreen("UI_AssumeThePosition", nextScreenDelay);
        SocialGamingManager.logEvent("selected_" + UIState.Instance.LevelToLoad, false);
        //don't mark as clear, this is probably for canyon/level_1

        UIState.Instance.ClearLevelData = false;
    }
}
