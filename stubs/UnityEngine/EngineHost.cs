// Stand-in for the engine's player loop: the host runs frames, reports trigger contacts and registers prefabs and levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>The host's side of the engine. Messages are found by name (any visibility) and their exceptions propagate.</summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Component> live = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(Object obj, float due)> timed = new List<(Object, float)>();
		static readonly List<(string level, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly object Keep = new object();
		static bool inFrame;
		internal static int frame;

		/// <summary>Live scene objects (no prefabs), in creation order.</summary>
		public static List<GameObject> SceneObjects => objects.FindAll(g => !g.isAsset);

		/// <summary>Destroys every object at once (OnDisable/OnDestroy run) and clears prefabs, levels, PlayerPrefs, Time, Input, Application, Invokes and coroutines.</summary>
		public static void Reset()
		{
			inFrame = false;
			foreach (var g in objects.ToArray())
				if (g.transform.parent is null && !g.asset)
					try { Kill(g); } catch (Exception e) { Console.Error.WriteLine("EngineHost.Reset: " + e); }
			objects.Clear(); live.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); timed.Clear(); loads.Clear();
			prefabs.Clear(); levels.Clear();
			frame = 0;
			Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.DeleteAll();
		}

		/// <summary>One frame: time advances; pending Start; Update; due Invokes; coroutines; LateUpdate; then deferred destroys and level loads.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.Advance(seconds);
			inFrame = true;
			try
			{
				foreach (var c in live.ToArray()) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
				foreach (var c in live.ToArray()) if (c.on && c.started) Send(c, "Update");
				float now = Time.time + 1e-4f;
				var due = invokes.FindAll(i => i.due <= now);
				invokes.RemoveAll(i => i.due <= now);
				foreach (var i in due) if (i.target) Send(i.target, i.method);
				foreach (var co in coroutines.ToArray()) if (!co.done && frame >= co.ready) Step(co);
				coroutines.RemoveAll(co => co.done);
				foreach (var c in live.ToArray()) if (c.on && c.started) Send(c, "LateUpdate");
				Settle();
			}
			finally { inFrame = false; }
		}

		/// <summary>The end of a step: due timed destroys, deferred destroys, then level loads.</summary>
		static void Settle()
		{
			while (true)
			{
				float now = Time.time + 1e-4f;
				foreach (var t in timed) if (t.due <= now) doomed.Add(t.obj);
				timed.RemoveAll(t => t.due <= now);
				if (doomed.Count > 0) { var d = doomed.ToArray(); doomed.Clear(); foreach (var o in d) Kill(o); }
				else if (loads.Count > 0) { var l = loads[0]; loads.RemoveAt(0); Load(l.level, l.op); }
				else break;
			}
		}

		/// <summary>Frames of step seconds (the last one shorter) until seconds have passed.</summary>
		public static void Run(float seconds, float step = 1f / 30f)
		{
			int n = (int)Math.Ceiling(seconds / step - 1e-4);
			for (int i = 0; i < n; i++) Frame(i < n - 1 ? step : seconds - step * (n - 1));
		}

		/// <summary>OnTriggerEnter(Collider) on each object with the other's Collider (a BoxCollider is added where none); as in the engine's physics step, a Destroy from these messages takes effect after them.</summary>
		public static void Touch(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter");
		public static void Untouch(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit");

		static void Contact(GameObject a, GameObject b, string message)
		{
			Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<BoxCollider>(), cb = b.GetComponent<Collider>() ?? b.AddComponent<BoxCollider>();
			bool outer = !inFrame;
			inFrame = true;
			try
			{
				if (a.activeInHierarchy) foreach (var c in a.components.ToArray()) Send(c, message, cb);
				if (b.activeInHierarchy) foreach (var c in b.components.ToArray()) Send(c, message, ca);
				if (outer) Settle();
			}
			finally { if (outer) inFrame = false; }
		}

		/// <summary>A new asset object registered under name: no messages run on it or on children parented to it.</summary>
		public static GameObject NewPrefab(string name)
		{
			var g = new GameObject(name);
			RegisterPrefab(name, g);
			return g;
		}

		/// <summary>Makes the object an asset (what Resources.Load returns) registered under name.</summary>
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			prefab.transform.parent = null;
			prefab.asset = true;
			prefabs[name] = prefab;
			Refresh(prefab);
		}

		/// <summary>What Application.LoadLevel(name) runs after the old level's objects are gone.</summary>
		public static void RegisterLevel(string name, Action build) => levels[name] = build;

		internal static AsyncOperation LoadLevel(string name)
		{
			var op = new AsyncOperation();
			if (inFrame) loads.Add((name, op)); else Load(name, op);
			return op;
		}

		static void Load(string name, AsyncOperation op)
		{
			foreach (var g in objects.ToArray())
				if (g.transform.parent is null && !g.asset && !g.keep) Kill(g);
			Application.loadedLevelName = name;
			if (levels.TryGetValue(name, out var build)) build();
			op.isDone = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) timed.Add((obj, Time.time + t));
			else if (!inFrame) Kill(obj);
			else if (!doomed.Contains(obj)) doomed.Add(obj);
		}

		static void Kill(Object o)
		{
			if (!o || o.dying) return;
			o.dying = true;
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				Tree(g, tree);
				foreach (var x in tree) x.dying = true;
				foreach (var x in tree) foreach (var c in x.components.ToArray()) Off(c);
				foreach (var x in tree) foreach (var c in x.components.ToArray()) if (c.awoken) Send(c, "OnDestroy");
				foreach (var x in tree)
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (var c in x.components) c.destroyed = c.dying = true;
				}
				g.transform._parent?.children.Remove(g.transform);
				g.transform._parent = null;
			}
			else if (o is Component c && !(c is Transform))
			{
				Off(c);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!(o is Transform)) o.destroyed = true;
			else o.dying = false;
		}

		static void Tree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var t in g.transform.children) Tree(t.gameObject, into);
		}

		internal static void Refresh(GameObject g)
		{
			foreach (var c in g.components.ToArray()) Sync(c);
			foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		/// <summary>Brings a component to its state: Awake on first activity, then OnEnable or OnDisable.</summary>
		internal static void Sync(Component c)
		{
			var g = c.gameObject;
			bool Active() => !c.dying && !g.dying && g.activeInHierarchy && !g.isAsset;
			if (!Active())
			{
				Off(c);
				foreach (var co in coroutines) if (co.owner == c) co.done = true;
				return;
			}
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (Active() && (!(c is Behaviour b) || b.enabled))
			{
				if (!c.on) { c.on = true; live.Add(c); Send(c, "OnEnable"); }
			}
			else Off(c);
		}

		static void Off(Component c)
		{
			if (!c.on) return;
			c.on = false;
			live.Remove(c);
			Send(c, "OnDisable");
		}

		/// <summary>Calls the named method (declared in the class or a base, any visibility, none or one parameter).</summary>
		internal static object Send(Component c, string name, object arg = null)
		{
			var type = c.GetType();
			if (!messages.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
					foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1) { m = x; break; }
				messages[(type, name)] = m;
			}
			if (m == null) return null;
			var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			return r;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (!owner.gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		/// <summary>Runs to the next yield: null or any other value waits a frame; an AsyncOperation or Coroutine until done; an IEnumerator runs nested.</summary>
		static void Step(Coroutine co)
		{
			while (true)
			{
				if (!co.owner || co.owner.dying) { co.done = true; return; }
				if (co.wait is AsyncOperation op && !op.isDone || co.wait is Coroutine w && !w.done) return;
				co.wait = null;
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch { co.done = true; throw; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
				}
				else if (e.Current is IEnumerator inner) co.stack.Push(inner);
				else { co.wait = e.Current; co.ready = frame + 1; return; }
			}
		}

		/// <summary>Instantiate: copies the tree; fields are copied and references into the tree point to the copies.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				var o = original.Copy();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			var root = CopyTree(src, null, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, to.GetType(), map, 0);
			root.name = src.name + "(Clone)";
			if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation; }
			Refresh(root);
			return original is Component oc ? (Object)map[oc] : root;
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name) { tag = s.tag, active = s.active };
			Transform t = g.transform, st = s.transform;
			map[s] = g;
			map[st] = t;
			t.localPosition = parent is null ? st.position : st.localPosition;
			t.localRotation = parent is null ? st.rotation : st.localRotation;
			t.localScale = st.localScale;
			if (!(parent is null)) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in s.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in st.children) CopyTree(ch.gameObject, t, map, pairs);
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = CopyValue(f.GetValue(from), map, depth);
					if (v != Keep) f.SetValue(to, v);
				}
		}

		/// <summary>Engine objects are re-pointed into the copy; lists, arrays and [Serializable] classes are copied; other references keep the copy's own value.</summary>
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			var type = v.GetType();
			if (depth > 7 || v is Delegate) return Keep;
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone();
				if (!type.GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) { var x = CopyValue(a.GetValue(i), map, depth + 1); n.SetValue(x == Keep ? null : x, i); }
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (var x in (IList)v) { var y = CopyValue(x, map, depth + 1); l.Add(y == Keep ? null : y); }
				return l;
			}
#pragma warning disable SYSLIB0050
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly)
#pragma warning restore SYSLIB0050
			{
				var n = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, n, type, map, depth + 1);
				return n;
			}
			return Keep;
		}
	}
}
