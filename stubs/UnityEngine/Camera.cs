// Stand-in for the engine's Camera: main is the enabled camera on an active object tagged MainCamera; an orthographic view.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Width over height.</summary>
		public float aspect { get; set; } = 16f / 9f;
		/// <summary>Half the view height in world units.</summary>
		public float orthographicSize { get; set; } = 5f;
		/// <summary>View height in pixels; the width is pixelHeight * aspect.</summary>
		public float pixelHeight { get; set; } = 640f;

		public static Camera main
		{
			get
			{
				foreach (var g in EngineHost.objects)
				{
					if (g.tag != "MainCamera" || !g.activeInHierarchy || g.isAsset) continue;
					var c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>Screen pixels (z = distance ahead) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * aspect;
			var local = new Vector3((position.x / (pixelHeight * aspect) * 2f - 1f) * w, (position.y / pixelHeight * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
