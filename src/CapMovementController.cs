using UnityEngine;

/// <summary>
/// Holds the direction that the CapMovementMotor on the same object moves along.
/// </summary>
public class CapMovementController : MonoBehaviour
{
    public Vector3 direction;
}
