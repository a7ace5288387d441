using UnityEngine;

/// <summary>
/// Hides a button and re-runs the level select toggler's OnEnable when the menu transition arrives.
/// </summary>
public class MainMenuUIFix : MonoBehaviour
{
    public GameObject lvlSelectToggler;         //this makes it toggle in again after 0.0 seconds
    public GameObject button;

    void Start()
    {
    }

    void Update()
    {
    }

    //DON'T RENAME THIS METHOD!  it is invoked by UITweener
    private void TransitionIn()
    {
        button.SetActive(false);
        GameObjectToggler toggler = lvlSelectToggler.GetComponent<GameObjectToggler>();
        // OnEnable is called directly so the toggle runs again without disabling and re-enabling
        // the object.
        toggler.OnEnable();
    }
}
