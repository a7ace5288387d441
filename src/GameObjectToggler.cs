using UnityEngine;

/// <summary>
/// When enabled, switches a set of objects on, after delay seconds.
/// </summary>
public class GameObjectToggler : MonoBehaviour
{
    public GameObject[] objectsToEnable;
    public float delay;

    /// <summary>
    /// Public: MainMenuUIFix calls it to run the toggle again without re-enabling this object.
    /// </summary>
    public void OnEnable()
    {
        if (delay > 0f)
        {
            Invoke("Toggle", delay);
        }
        else
        {
            Toggle();
        }
    }

    private void Toggle()
    {
        if (objectsToEnable != null)
        {
            foreach (GameObject go in objectsToEnable)
            {
                if (go != null)
                    go.SetActive(true);
            }
        }
    }
}
