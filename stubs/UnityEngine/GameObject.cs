// Stand-in for the engine's GameObject: name, tag, active flag and the components that get the engine's messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform { gameObject = this };
			components.Add(_transform);
			EngineHost.objects.Add(this);
		}

		public Transform transform => _transform;
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) => this.tag == tag;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal bool isAsset => transform.root.gameObject.asset;

		/// <summary>Runs OnEnable/OnDisable (and Awake on first activation) on this object and its children.</summary>
		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			active = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds required components first; on an active scene object Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Sync(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		/// <summary>Depth first, this object first; inactive objects are skipped unless includeInactive.</summary>
		public T GetComponentInChildren<T>()
		{
			var a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (var c in g.components) if (c is T t) l.Add(t);
			foreach (var ch in g.transform.children) Collect(ch.gameObject, includeInactive, l);
		}

		/// <summary>Calls the named method (any visibility, none or one parameter) on every component of an active object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray()) EngineHost.Send(c, methodName, value);
		}

		/// <summary>The first active scene object with the tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag) =>
			EngineHost.objects.Find(g => g.tag == tag && g.activeInHierarchy && !g.isAsset);
	}
}
