// Stand-in for the "CSharpMessenger Extended" event bus: string-keyed listeners of 0, 1 or 2 arguments.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>Listeners of every arity, keyed by message name and callback type.</summary>
internal static class MessengerTable
{
	/// <summary>
	/// Keying by name and delegate type lets listeners of different arity share one message name
	/// without error in this stub. CSharpMessenger Extended keeps one delegate per name and throws
	/// when a listener with another signature is added.
	/// </summary>
	static readonly Dictionary<(string, Type), List<Delegate>> table = new();

	public static void Add(string eventType, Delegate handler)
	{
		if (handler == null) return;
		var key = (eventType, handler.GetType());
		if (!table.TryGetValue(key, out var list)) table[key] = list = new List<Delegate>();
		list.Add(handler);
	}

	public static void Remove(string eventType, Delegate handler)
	{
		if (handler != null && table.TryGetValue((eventType, handler.GetType()), out var list)) list.Remove(handler);
	}

	/// <summary>A copy, so listeners may add or remove while a message is delivered.</summary>
	public static T[] Get<T>(string eventType) where T : Delegate
	{
		return table.TryGetValue((eventType, typeof(T)), out var list) ? list.ConvertAll(d => (T)d).ToArray() : Array.Empty<T>();
	}

	public static void Clear() => table.Clear();
}

public static class Messenger
{
	public static void AddListener(string eventType, Callback handler) => MessengerTable.Add(eventType, handler);
	public static void RemoveListener(string eventType, Callback handler) => MessengerTable.Remove(eventType, handler);
	public static void Invoke(string eventType) { foreach (var h in MessengerTable.Get<Callback>(eventType)) h(); }
	/// <summary>Removes every listener of every arity (host reset, between tests).</summary>
	public static void Cleanup() => MessengerTable.Clear();
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) => MessengerTable.Add(eventType, handler);
	public static void RemoveListener(string eventType, Callback<T> handler) => MessengerTable.Remove(eventType, handler);
	public static void Invoke(string eventType, T arg1) { foreach (var h in MessengerTable.Get<Callback<T>>(eventType)) h(arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) => MessengerTable.Add(eventType, handler);
	public static void RemoveListener(string eventType, Callback<T, U> handler) => MessengerTable.Remove(eventType, handler);
	public static void Invoke(string eventType, T arg1, U arg2) { foreach (var h in MessengerTable.Get<Callback<T, U>>(eventType)) h(arg1, arg2); }
}
