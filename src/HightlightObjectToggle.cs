/*
 * On OnActivate(true), grows the buzz saw from 0.01 to full scale with a back-out ease and shows
 * onLabel. On false, if the saw is shown, shrinks it back with a back-in ease and hides onLabel.
 * Both tweens are time-scale independent, so they play while the game is paused.
 */
using UnityEngine;

public class HightlightObjectToggle : MonoBehaviour
{
    public GameObject buzzSaw;
    public GameObject offLabel;
    public GameObject onLabel;
    private bool _on;

    private void OnActivate(bool toggled)
    {
        if (toggled)
        {
            this.Appear();
        }
        else
        {
            this.Disappear();
        }
    }

    private void Appear()
    {
        // Scale is reset before the tween, so each appear starts from near zero, even if a
        // previous tween was still running.
        this.buzzSaw.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        Go.to(this.buzzSaw.transform, 0.25f, new GoTweenConfig().scale(1f, false).setEaseType(GoEaseType.BackOut).setDelay(0.15f).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
        this._on = true;
        this.onLabel.SetActive(true);
    }

    private void Disappear()
    {
        // _on keeps an off toggle from shrinking a saw that was never shown.
        if (this._on)
        {
            this.buzzSaw.transform.localScale = Vector3.one;
            Go.to(this.buzzSaw.transform, 0.25f, new GoTweenConfig().scale(0.01f, false).setEaseType(GoEaseType.BackIn).setDelay(0.05f).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
            this._on = false;
            this.onLabel.SetActive(false);
        }
    }
}
