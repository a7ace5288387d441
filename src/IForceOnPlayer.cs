using UnityEngine;

/// <summary>
/// An outside force on the craft, registered with PlayerControl through "addOutsideForce".
/// </summary>
public interface IForceOnPlayer
{
    /// <summary>
    /// The force on a craft at plrPos, added to its movement each frame.
    /// </summary>
    Vector3 GetForce(Vector3 plrPos);
}
