/*
 * Fades its own tk2d sprite and its child tk2d sprites in or out over half a second by tweening
 * the CurrentColor property. That property's setter copies only the alpha onto each sprite. FadeIn
 * reactivates the object before tweening to opaque. FadeOut tweens to transparent and deactivates
 * the object when it finishes. The _visible flag turns repeated calls into no-ops and is checked
 * again when a fade-out completes.
 */
using System;
using UnityEngine;

public class BGFadeListener : MonoBehaviour
{
    private Color currentColor = Color.white;
    private bool _visible = true;
    public Color CurrentColor
    {
        get
        {
            return this.currentColor;
        }
        set
        {
            this.currentColor = value;
            // The tween writes through this setter on each step, so the sprites change alpha while
            // the tween runs.
            this.ChangeChildrenColors();
        }
    }

    private void ChangeChildrenColors()
    {
        tk2dSprite sprite = base.gameObject.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            sprite.color = this.SetColorHelper(sprite.color);
        }
        // GetComponentsInChildren also returns a sprite on this object itself, so that sprite gets
        // the same alpha twice.
        foreach (tk2dSprite childSprite in base.gameObject.GetComponentsInChildren<tk2dSprite>())
        {
            childSprite.color = this.SetColorHelper(childSprite.color);
        }
    }

    public void FadeIn()
    {
        if (!this._visible)
        {
            this._visible = true;
            // The object is activated first so that it is visible while it fades in.
            base.gameObject.SetActive(true);
            // The tween finds its target by the name "CurrentColor", so renaming that property
            // stops the fades.
            ColorTweenProperty property = new ColorTweenProperty("CurrentColor", new Color(1f, 1f, 1f, 1f), false);
            GoTweenConfig config = new GoTweenConfig();
            config.addTweenProperty(property);
            GoTween tween = new GoTween(this, 0.5f, config, null);
            Go.addTween(tween);
        }
    }

    public void FadeOut()
    {
        if (this._visible)
        {
            this._visible = false;
            ColorTweenProperty property = new ColorTweenProperty("CurrentColor", new Color(1f, 1f, 1f, 0f), false);
            GoTweenConfig config = new GoTweenConfig();
            config.addTweenProperty(property);
            GoTween tween = new GoTween(this, 0.5f, config, new Action<AbstractGoTween>(this.FinishedFadeOut));
            Go.addTween(tween);
        }
    }

    private void FinishedFadeOut(AbstractGoTween tween)
    {
        // A FadeIn since the fade-out began keeps the object shown.
        if (!this._visible)
        {
            base.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
    }

    private Color SetColorHelper(Color origColor)
    {
        // Only alpha changes: a sprite colored (1, 0, 0, 1) with currentColor alpha 0.25 becomes
        // (1, 0, 0, 0.25).
        origColor.a = this.currentColor.a;
        return origColor;
    }

    private void Update()
    {
    }
}
