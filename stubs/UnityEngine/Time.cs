// Stand-in for the engine's Time and Input: the frame clock that EngineHost.Frame advances, and input the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static double _time, _real;

		/// <summary>Frame seconds times timeScale.</summary>
		public static float deltaTime { get; private set; }
		/// <summary>Game time: the sum of deltaTime.</summary>
		public static float time => (float)_time;
		/// <summary>Real time: the sum of unscaled frame seconds.</summary>
		public static float realtimeSinceStartup => (float)_real;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * timeScale;
			_time += deltaTime;
			_real += seconds;
		}

		internal static void Reset()
		{
			_time = _real = 0;
			deltaTime = 0f;
			timeScale = 1f;
		}
	}

	/// <summary>Device input; the host sets each value.</summary>
	public static class Input
	{
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get; set; }
		public static Vector3 mousePosition { get; set; }
		static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

		/// <summary>Host side: presses (GetKeyDown is true during the next frame only) or releases a key.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (!down) pressed.Remove(key);
			else if (!pressed.ContainsKey(key)) pressed[key] = EngineHost.frame + 1;
		}

		public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out var f) && f == EngineHost.frame;

		internal static void Reset()
		{
			acceleration = mousePosition = Vector3.zero;
			touchCount = 0;
			pressed.Clear();
		}
	}

	public enum KeyCode { Escape = 27 }
}
