// Stand-in for prime31's GoKit tween manager (Go): keeps the live tweens and runs them on the engine's frame clock.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static readonly List<AbstractGoTween> _tweens = new List<AbstractGoTween>();
	static GoKitDriver _driver;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (tween == null || _tweens.Contains(tween)) return;
		if (_driver == null)
		{
			var go = new GameObject();
			go.name = "GoKit";
			Object.DontDestroyOnLoad(go);
			_driver = go.AddComponent<GoKitDriver>();
		}
		_tweens.Add(tween);
	}

	public static bool removeTween(AbstractGoTween tween) { return _tweens.Remove(tween); }

	/// <summary>Test reset: forgets every tween.</summary>
	public static void Reset() { _tweens.Clear(); }

	internal static void Tick(float dt, float unscaledDt)
	{
		foreach (var tween in _tweens.ToArray())
		{
			if (!_tweens.Contains(tween)) continue;
			if (tween.Advance(tween.updateType == GoUpdateType.TimeScaleIndependentUpdate ? unscaledDt : dt)
				&& (tween.autoRemoveOnComplete || tween.TargetGone))
				_tweens.Remove(tween);
		}
	}

	internal static void DriverGone(GoKitDriver d) { if (_driver == d) { _driver = null; _tweens.Clear(); } }
}

/// <summary>Hidden driver kept across level loads; advances every tween each frame.</summary>
internal class GoKitDriver : MonoBehaviour
{
	float _lastRealtime = -1f;

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float unscaled = _lastRealtime < 0f ? Time.deltaTime : now - _lastRealtime;
		_lastRealtime = now;
		Go.Tick(Time.deltaTime, unscaled);
	}

	void OnDestroy() { Go.DriverGone(this); }
}
