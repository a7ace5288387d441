// Stand-in for the engine's colliders: no physics; the host says when objects touch (EngineHost.Touch/Untouch).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box around the object's position, scaled by the object's scale (rotation ignored).</summary>
		public override Bounds bounds
		{
			get
			{
				var s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.localToWorldMatrix.MultiplyPoint3x4(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
}
