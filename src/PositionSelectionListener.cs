using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour.
/// </summary>
public class PositionSelectionListener : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
