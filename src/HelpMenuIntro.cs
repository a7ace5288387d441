/*
 * Scrolls the help menu to targetPage once, after delay seconds counted in real time, then
 * disables itself.
 */
using UnityEngine;

public class HelpMenuIntro : MonoBehaviour
{
    public GameObject targetPage;
    public float delay = 0.4f;
    private UICenterOnChild _centerManager;
    private float _timeLeft;
    private IndependentTimeScale _timeScaler;

    private void MoveToTargetPage()
    {
        this._centerManager.CenterTo(this.targetPage.transform);
    }

    private void Start()
    {
        this._timeScaler = base.gameObject.AddComponent<IndependentTimeScale>();
        this._timeLeft = this.delay;
        this._centerManager = base.GetComponent<UICenterOnChild>();
    }

    private void Update()
    {
        // The real-time delta keeps the countdown running while the time scale is zero. With delay
        // 0.4 at 60 fps, it fires on about the 25th frame.
        this._timeLeft -= this._timeScaler.realTimeDelta;
        if (this._timeLeft < 0f)
        {
            this.MoveToTargetPage();
            // Disabling the component stops Update, so CenterTo runs only once.
            base.enabled = false;
        }
    }
}
