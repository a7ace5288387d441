using UnityEngine;

/// <summary>
/// Tints a menu jewel lit or dimmed, depending on whether its item is the active menu item.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class JewelDimmer : MonoBehaviour
{
    public GameObject targetItem;
    public bool startDimmed;
    public Color dimTint;
    public Color undimTint;
    private UISprite _sprite;
    private bool _isLit;

    private void Awake()
    {
        // Subscribed in Awake, so it listens while inactive; removed in OnDestroy. The sprite is
        // fetched here, so a menu change heard before Start can tint it.
        this._sprite = base.GetComponent<UISprite>();
        Messenger<GameObject>.AddListener("OnMainMenuChanged", new Callback<GameObject>(this.OnItemChange));
    }

    public void Dim()
    {
        this._isLit = false;
        this._sprite.color = this.dimTint;
    }

    public bool IsLit()
    {
        return this._isLit;
    }

    private void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("OnMainMenuChanged", new Callback<GameObject>(this.OnItemChange));
    }

    private void OnItemChange(GameObject newlyActiveObject)
    {
        // Changes state only on a real transition, so the same item again leaves the tint alone.
        if ((newlyActiveObject == this.targetItem) && !this.IsLit())
        {
            this.Undim();
        }
        else if ((newlyActiveObject != this.targetItem) && this.IsLit())
        {
            this.Dim();
        }
    }

    private void Start()
    {
        // Starts lit unless startDimmed.
        this._isLit = true;
        if (this.startDimmed)
        {
            this.Dim();
        }
    }

    public void Undim()
    {
        this._isLit = true;
        this._sprite.color = this.undimTint;
    }

    private void Update()
    {
    }
}
