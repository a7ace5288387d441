using UnityEngine;

/// <summary>
/// The play area: a width by height box on the play plane, centred on this object.
/// </summary>
public class WorldBoundary : MonoBehaviour
{
    public float width = 20f;
    public float height = 12f;

    public float Left { get { return transform.position.x - width * 0.5f; } }
    public float Right { get { return transform.position.x + width * 0.5f; } }
    public float Top { get { return transform.position.y + height * 0.5f; } }
    public float Bottom { get { return transform.position.y - height * 0.5f; } }

    /// <summary>
    /// A random point inside the box, on the play plane (z 0).
    /// </summary>
    public Vector3 GetRandomPositionInBoundary()
    {
        return new Vector3(Random.Range(Left, Right), Random.Range(Bottom, Top), 0f);
    }
}
