// Stand-in for the Fabric audio middleware (EventManager, EventAction, SequenceComponent): plays nothing, records every call.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	public enum EventAction { PlaySound, StopSound, PauseSound, UnpauseSound, SetVolume, SetPitch, ResetSequence, AdvanceSequence }

	/// <summary>One PostEvent (Action set, Parameter null) or SetParameter (Action null, Parameter set) call.</summary>
	public class FabricCall
	{
		public string Name;
		public EventAction? Action;
		public string Parameter;
		public object Value;
		public GameObject Object;

		public override string ToString() => Name + " " + (Action?.ToString() ?? Parameter) + (Value != null ? " " + Value : "") + (Object != null ? " @" + Object.name : "");
	}

	public class EventManager
	{
		static EventManager instance;

		/// <summary>Every call in order.</summary>
		public readonly List<FabricCall> Calls = new List<FabricCall>();

		// Events started (PlaySound/UnpauseSound) and not stopped, per object.
		readonly HashSet<(string, GameObject)> active = new HashSet<(string, GameObject)>();

		public static EventManager Instance => instance ??= new EventManager();

		/// <summary>Forgets every recorded call and active event.</summary>
		public static void Reset()
		{
			Instance.Calls.Clear();
			Instance.active.Clear();
		}

		public bool PostEvent(string eventName) => PostEvent(eventName, EventAction.PlaySound, null, null);

		public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject) => PostEvent(eventName, eventAction, null, parentGameObject);

		public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
		{
			Calls.Add(new FabricCall { Name = eventName, Action = eventAction, Value = parameter, Object = parentGameObject });
			if (eventAction == EventAction.PlaySound || eventAction == EventAction.UnpauseSound) active.Add((eventName, parentGameObject));
			else if (eventAction == EventAction.StopSound) active.Remove((eventName, parentGameObject));
			return true;
		}

		public bool SetParameter(string eventName, string parameterName, float value) => SetParameter(eventName, parameterName, value, null);

		public bool SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
		{
			Calls.Add(new FabricCall { Name = eventName, Parameter = parameterName, Value = value, Object = parentGameObject });
			return true;
		}

		/// <summary>True between a PlaySound (or UnpauseSound) and a StopSound of that event on that object.</summary>
		public bool IsEventActive(string eventName, GameObject parentGameObject) => active.Contains((eventName, parentGameObject));
	}

	/// <summary>A sequence of sounds; the sequence itself is driven through EventManager events.</summary>
	public class SequenceComponent : MonoBehaviour { }
}
