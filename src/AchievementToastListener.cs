/*
 * While enabled, listens for the "ShowAchievementToast" message. It answers each one by pushing
 * the "UI_Toast" screen and writing the received name into that screen's AchievementToast.
 */
using UnityEngine;

public class AchievementToastListener : MonoBehaviour
{
    public GameObject toastPrefab;

    private void OnDisable()
    {
        // A new delegate over the same method and instance is equal to the one added in OnEnable,
        // so it can be removed.
        Messenger<string>.RemoveListener("ShowAchievementToast", new Callback<string>(this.ShowAchievement));
    }

    private void OnEnable()
    {
        Messenger<string>.AddListener("ShowAchievementToast", new Callback<string>(this.ShowAchievement));
    }

    private void ShowAchievement(string name)
    {
        GameObject toast = ScreenManager.instance.AddScreen("UI_Toast");
        toast.GetComponent<AchievementToast>().SetAchievementName(name);
    }

    private void Start()
    {
    }

    private void Test()
    {
        // Sends the message this component listens for, which runs the whole toast path with a
        // fixed name.
        Messenger<string>.Invoke("ShowAchievementToast", "Dots. Moar Dots.");
    }

    private void Update()
    {
    }
}
