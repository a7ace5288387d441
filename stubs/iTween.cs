// Stand-in for iTween's PutOnPath and the iTweenPath editor component: places an object along a path of nodes.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
}

public class iTween
{
	/// <summary>Puts the target on the curve through the path nodes at percent (0 first node, 1 last).</summary>
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		if (target == null || path == null || path.Length == 0) return;
		target.transform.position = PointOnPath(path, percent);
	}

	/// <summary>Catmull-Rom curve through every node, ends extended by mirroring the neighbour node.</summary>
	static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n == 1) return path[0];
		var pts = new Vector3[n + 2];
		System.Array.Copy(path, 0, pts, 1, n);
		pts[0] = path[0] + (path[0] - path[1]);
		pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		float t = Mathf.Clamp01(percent) * (n - 1);
		int i = Mathf.Min((int)t, n - 2);
		float u = t - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
