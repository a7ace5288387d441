// Stand-in for the engine's Component, Behaviour and MonoBehaviour: gameObject, transform, enabled, Invoke and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, on, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject?.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		/// <summary>Setting it runs OnEnable/OnDisable when the object is active.</summary>
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; if (!(gameObject is null)) EngineHost.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method after time seconds of game time.</summary>
		public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));

		/// <summary>Runs the routine to its first yield now, then on the frame clock.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
	}

	/// <summary>A running coroutine; yielding one waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int ready;
		internal bool done;
	}
}
