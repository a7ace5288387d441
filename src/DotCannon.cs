using UnityEngine;

/// <summary>
/// Marks a boss's dot cannon, so the boss can switch its cannons off when it dies; the gauntlet
/// cannon is one.
/// </summary>
public class DotCannon : MonoBehaviour
{
}
