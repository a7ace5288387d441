/*
 * Clicking a dimmed jewel asks childManager to center on the jewel's parent object. A lit jewel
 * ignores the click.
 */
using UnityEngine;

public class JewelFocuser : MonoBehaviour
{
    public UICenterOnChild childManager;
    private JewelDimmer _dimmer;

    private void OnClick()
    {
        if (!this._dimmer.IsLit())
        {
            GameObject targetItem = base.gameObject.transform.parent.gameObject;
            this.childManager.CenterTo(targetItem.transform);
        }
    }

    private void Start()
    {
        // The search includes this object itself as well as its children.
        this._dimmer = base.GetComponentInChildren<JewelDimmer>();
    }

    private void Update()
    {
    }
}
