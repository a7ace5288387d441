/*
 * Turns a main-menu item change into a game-mode change. When "OnMainMenuChanged" names
 * targetItem, it sends "OnMainMenuChangedGameMode" with gameMode.
 */
using UnityEngine;

public class BGToMenuLinker : MonoBehaviour
{
    public GameObject targetItem;
    public GameType gameMode;

    private void OnItemChange(GameObject newlyActiveObject)
    {
        if (newlyActiveObject == this.targetItem)
        {
            Messenger<GameType>.Invoke("OnMainMenuChangedGameMode", this.gameMode);
        }
    }

    public void RemoveEvents()
    {
        Messenger<GameObject>.RemoveListener("OnMainMenuChanged", new Callback<GameObject>(this.OnItemChange));
    }

    /// <summary>
    /// Nothing here subscribes by itself: SetupEvents must be called before any change is heard,
    /// and RemoveEvents stops it.
    /// </summary>
    public void SetupEvents()
    {
        Messenger<GameObject>.AddListener("OnMainMenuChanged", new Callback<GameObject>(this.OnItemChange));
    }
}
