// Stand-in for the engine's Object base: a name, and ==, != and bool that treat a destroyed object as null.
namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public class Object
	{
		string _name;
		internal bool destroyed, dying;

		public virtual string name { get => _name; set => _name = value; }

		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool nx = !x, ny = !y;
			return nx || ny ? nx && ny : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		/// <summary>Destroys at the end of the current frame (at once outside a frame).</summary>
		public static void Destroy(Object obj) => EngineHost.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => EngineHost.Destroy(obj, t);
		public static void DestroyObject(Object obj) => EngineHost.Destroy(obj, 0f);

		/// <summary>Keeps the object's root across level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!(go is null)) go.transform.root.gameObject.keep = true;
		}

		/// <summary>A scene copy of the object with its children and components (Awake/OnEnable run).</summary>
		public static Object Instantiate(Object original) => EngineHost.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, position, rotation);

		internal Object Copy() => (Object)MemberwiseClone();
	}
}
