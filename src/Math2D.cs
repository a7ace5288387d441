using UnityEngine;

/// <summary>
/// Intersection of two line segments on the plane.
/// </summary>
public static class Math2D
{
    /// <summary>
    /// True when segment a0-a1 crosses or touches segment b0-b1; parallel segments never do.
    /// </summary>
    public static bool LineCollisionBoolean(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1)
    {
        float t, u;
        return GetIntersection(a0, a1, b0, b1, out t, out u) && t >= 0f && t <= 1f && u >= 0f && u <= 1f;
    }

    /// <summary>
    /// The point where the lines through the two segments meet; a0 when they are parallel.
    /// </summary>
    public static Vector2 LineCollisionPoint(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1)
    {
        float t, u;
        if (!GetIntersection(a0, a1, b0, b1, out t, out u))
            return a0;
        return a0 + (a1 - a0) * t;
    }

    /// <summary>
    /// Solves a0 + t (a1 - a0) = b0 + u (b1 - b0); false when the segments are parallel.
    /// </summary>
    private static bool GetIntersection(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, out float t, out float u)
    {
        Vector2 r = a1 - a0;
        Vector2 s = b1 - b0;
        Vector2 q = b0 - a0;
        float denom = r.x * s.y - r.y * s.x;
        t = 0f;
        u = 0f;
        if (Mathf.Abs(denom) < 1e-6f)
            return false;
        t = (q.x * s.y - q.y * s.x) / denom;
        u = (q.x * r.y - q.y * r.x) / denom;
        return true;
    }
}
