// Stand-in for the engine's Application, RuntimePlatform, AsyncOperation and Resources: levels and prefabs come from EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>A desktop player unless the host sets it.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Every address given to OpenURL, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>At the end of the current frame (at once outside a frame): the level's objects are destroyed
		/// (not those kept), loadedLevelName is set and the level builder registered with EngineHost runs.</summary>
		public static void LoadLevel(string name) => EngineHost.LoadLevel(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => EngineHost.LoadLevel(levelName);

		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			loadedLevelName = "";
			OpenedUrls.Clear();
		}
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	/// <summary>A level load in progress; isDone once the level is built.</summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The prefab registered under path (or under its last part), else a blank placeholder asset of that name.</summary>
		public static Object Load(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (EngineHost.prefabs.TryGetValue(path, out var p) && p) return p;
			if (EngineHost.prefabs.TryGetValue(name, out p) && p) return p;
			var g = new GameObject(name);
			EngineHost.RegisterPrefab(path, g);
			return g;
		}
	}
}
