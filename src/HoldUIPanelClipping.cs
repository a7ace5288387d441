/*
 * Records the UIPanel's clip range in Awake and restores it each time the component is enabled,
 * undoing any change made to it in between.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class HoldUIPanelClipping : MonoBehaviour
{
    private UIPanel _panel;
    private Vector4 _clipRange;

    private void Awake()
    {
        this._panel = base.GetComponent<UIPanel>();
        this._clipRange = this._panel.clipRange;
    }

    private void OnEnable()
    {
        this._panel.clipRange = this._clipRange;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
