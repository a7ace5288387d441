// Stand-in for the engine's Transform: local position, rotation and scale in a parent hierarchy; world values derived.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return _parent is null ? m : _parent.localToWorldMatrix * m;
			}
		}

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
			set => localPosition = _parent is null ? value : Div(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
		}

		public Quaternion rotation
		{
			get => _parent is null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		/// <summary>
		/// Internal here, whereas Unity exposes lossyScale as a public read-only property.
		/// </summary>
		internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		internal Transform root => _parent is null ? this : _parent.root;

		/// <summary>Setting it keeps the world position, rotation and scale, and runs OnEnable/OnDisable as activity changes.</summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				if (ReferenceEquals(value, _parent)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value is null ? s : Div(s, value.lossyScale);
				EngineHost.Refresh(gameObject);
			}
		}

		public int childCount => children.Count;
		/// <summary>
		/// An out-of-range index throws the list's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException instead.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		static Vector3 Div(Vector3 a, Vector3 b) =>
			new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
	}
}
