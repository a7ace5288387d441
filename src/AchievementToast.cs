/*
 * Shows a toast with an achievement name on both its labels, then closes its own screen
 * timeTilDismiss seconds after Start.
 */
using UnityEngine;

public class AchievementToast : MonoBehaviour
{
    public UILabel achievementName;
    public UILabel shadowLabel;
    public float timeTilDismiss = 2f;

    private void Awake()
    {
    }

    private void Dismiss()
    {
        GameScreen screen = base.gameObject.GetComponent<GameScreen>();
        screen.ExitScreen();
    }

    private void Start()
    {
        // Invoke finds Dismiss by its name string, so renaming that method means the toast never
        // closes.
        base.Invoke("Dismiss", this.timeTilDismiss);
    }

    private void Update()
    {
    }

    public void SetAchievementName(string name)
    {
        this.achievementName.text = name;
        this.shadowLabel.text = name;
    }
}
