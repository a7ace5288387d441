using UnityEngine;

/// <summary>
/// Gives a tweenable colour property, UIColor, that forwards to the widget on this object or its
/// children.
/// </summary>
public class UISpriteColor : MonoBehaviour
{
    private Color _color = Color.white;

    public Color UIColor
    {
        get
        {
            UIWidget widget = base.GetComponentInChildren<UIWidget>();
            return (widget != null) ? widget.color : this._color;
        }
        set
        {
            this._color = value;
            UIWidget widget = base.GetComponentInChildren<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }
}
