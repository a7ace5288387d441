using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: starts from a clean engine, libraries and game statics (the game keeps
/// singletons and other statics, which are put back to their first values).
/// </summary>
public abstract class GameTest
{
	static Dictionary<FieldInfo, object> _statics;

	protected GameTest()
	{
		EngineHost.Reset();
		Messenger.Cleanup();
		Fabric.EventManager.Reset();
		GameCenterBinding.Reset();
		Unibiller.Reset();
		Go.Reset();
		var fields = typeof(PlayerControl).Assembly.GetTypes()
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (_statics == null)
			_statics = fields.ToDictionary(f => f, f => f.GetValue(null));
		foreach (var pair in _statics)
		{
			pair.Key.SetValue(null, pair.Value);
			if (pair.Value is System.Collections.IList list && !list.IsFixedSize)
				list.Clear();
		}
	}

	/// <summary>A scene object with the given tag and components, as a scene would hold it.</summary>
	protected static GameObject Make(string name, string tag = "Untagged", params Type[] components)
	{
		var go = new GameObject(name);
		go.tag = tag;
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>The names of the Fabric events posted so far.</summary>
	protected static List<string> Posted()
	{
		return Fabric.EventManager.Instance.Calls.Select(c => c.Name).ToList();
	}
}
