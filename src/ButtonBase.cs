using UnityEngine;

/// <summary>
/// Base of the menu buttons: turns the engine's OnClick into _OnClick, and can let the escape
/// (Android back) key click it too.
/// </summary>
public class ButtonBase : MonoBehaviour
{
    private bool _listenToEscape;

    /// <summary>
    /// With true, the escape key clicks this button while it is active.
    /// </summary>
    protected void SetListenToEscape(bool listen)
    {
        this._listenToEscape = listen;
    }

    /// <summary>
    /// What the button does; each button overrides it.
    /// </summary>
    protected virtual void _OnClick()
    {
    }

    // No Start here: subclasses declare their own.
    protected void OnClick()
    {
        this._OnClick();
    }

    protected void Update()
    {
        if (this._listenToEscape && Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnClick();
        }
    }
}
