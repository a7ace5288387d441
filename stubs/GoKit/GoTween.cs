// Stand-in for GoKit's tween classes (AbstractGoTween, GoTween, GoTweenConfig, GoEaseType, GoUpdateType): delay, eased properties, onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This enum keeps five ease types, while GoKit's GoEaseType has many more, such as the quad,
/// cubic, elastic and bounce families.
/// </summary>
public enum GoEaseType { Linear, SineInOut, ExpoIn, BackIn, BackOut }

/// <summary>
/// GoKit's GoUpdateType also has LateUpdate and FixedUpdate, which this stub leaves out.
/// </summary>
public enum GoUpdateType { Update, TimeScaleIndependentUpdate }

public abstract class AbstractGoTween
{
	public bool autoRemoveOnComplete = true;
	internal GoUpdateType updateType = GoUpdateType.Update;
	internal bool isComplete;
	internal bool TargetGone;
	/// <summary>Advances by dt; true once finished (or the target is destroyed).</summary>
	internal abstract bool Advance(float dt);
}

public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	readonly float duration, delay;
	readonly GoEaseType easeType;
	readonly List<AbstractTweenProperty> _props;
	Action<AbstractGoTween> _onComplete;
	float _elapsed;
	bool _started;

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		delay = config.delay;
		easeType = config.easeType;
		updateType = config.updateType;
		_props = new List<AbstractTweenProperty>(config.properties);
		_onComplete = onComplete ?? config.onCompleteHandler;
	}

	internal override bool Advance(float dt)
	{
		if (isComplete) return true;
		var unityObject = target as UnityEngine.Object;
		if (target == null || (unityObject is not null && unityObject == null)) { TargetGone = true; return true; }
		_elapsed += dt;
		if (_elapsed < delay) return false;
		if (!_started) { _started = true; foreach (var p in _props) p.Prepare(target); }
		float time = _elapsed - delay;
		float raw = duration <= 0f || time >= duration ? 1f : time / duration;
		foreach (var p in _props) p.Apply(target, GoEase.Evaluate(p.easeType ?? easeType, raw));
		if (raw < 1f) return false;
		isComplete = true;
		if (_onComplete != null) _onComplete(this);
		return true;
	}
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal GoUpdateType updateType = GoUpdateType.Update;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProp) { properties.Add(tweenProp); return this; }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return addTweenProperty(new ScaleTweenProperty(new Vector3(endValue, endValue, endValue), isRelative)); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new ScaleTweenProperty(endValue, isRelative)); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative, true)); }
	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false) { return addTweenProperty(new LocalRotationTweenProperty(endValue, isRelative)); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative)); }
	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType setUpdateType) { updateType = setUpdateType; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }
}

/// <summary>Robert Penner's easing equations for the ease types the game uses; t runs 0..1.</summary>
internal static class GoEase
{
	internal static float Evaluate(GoEaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case GoEaseType.SineInOut: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			case GoEaseType.ExpoIn: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
			case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
			case GoEaseType.BackOut: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			default: return t;
		}
	}
}
