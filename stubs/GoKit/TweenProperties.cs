// Stand-in for GoKit's tween properties: scale, position, local rotation, and float/colour members set by reflection on the target.
using System;
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	internal GoEaseType? easeType;
	protected readonly bool isRelative;
	protected AbstractTweenProperty(bool isRelative) { this.isRelative = isRelative; }
	/// <summary>Gives this property its own ease, overriding the tween's.</summary>
	public void setEaseType(GoEaseType easeType) { this.easeType = easeType; }
	/// <summary>Reads the start value when the tween starts.</summary>
	internal abstract void Prepare(object target);
	/// <summary>Sets the value for eased progress t (may leave 0..1 for back eases).</summary>
	internal abstract void Apply(object target, float t);
	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
}

public class ScaleTweenProperty : AbstractTweenProperty
{
	Vector3 _start, _end;
	readonly Vector3 _endValue;
	public ScaleTweenProperty(Vector3 endValue, bool isRelative = false) : base(isRelative) { _endValue = endValue; }
	internal override void Prepare(object target) { _start = ((Transform)target).localScale; _end = isRelative ? _start + _endValue : _endValue; }
	internal override void Apply(object target, float t) { ((Transform)target).localScale = Lerp(_start, _end, t); }
}

public class PositionTweenProperty : AbstractTweenProperty
{
	Vector3 _start, _end;
	readonly Vector3 _endValue;
	readonly bool _local;
	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(isRelative) { _endValue = endValue; _local = useLocalPosition; }
	internal override void Prepare(object target)
	{
		var tr = (Transform)target;
		_start = _local ? tr.localPosition : tr.position;
		_end = isRelative ? _start + _endValue : _endValue;
	}
	internal override void Apply(object target, float t)
	{
		var tr = (Transform)target;
		if (_local) tr.localPosition = Lerp(_start, _end, t); else tr.position = Lerp(_start, _end, t);
	}
}

/// <summary>What GoTweenConfig.localRotation adds.</summary>
internal class LocalRotationTweenProperty : AbstractTweenProperty
{
	Quaternion _start, _end;
	readonly Quaternion _endValue;
	public LocalRotationTweenProperty(Quaternion endValue, bool isRelative = false) : base(isRelative) { _endValue = endValue; }
	internal override void Prepare(object target) { _start = ((Transform)target).localRotation; _end = isRelative ? _start * _endValue : _endValue; }
	internal override void Apply(object target, float t) { ((Transform)target).localRotation = Quaternion.Slerp(_start, _end, t); }
}

public class FloatTweenProperty : AbstractTweenProperty
{
	readonly string _name;
	readonly float _endValue;
	float _start, _end;
	Action<object> _set;
	public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(isRelative) { _name = propertyName; _endValue = endValue; }
	internal override void Prepare(object target) { _start = (float)GoMember.Bind(target, _name, out _set); _end = isRelative ? _start + _endValue : _endValue; }
	internal override void Apply(object target, float t) { _set(_start + (_end - _start) * t); }
}

public class ColorTweenProperty : AbstractTweenProperty
{
	readonly string _name;
	readonly Color _endValue;
	Color _start, _end;
	Action<object> _set;
	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false) : base(isRelative) { _name = propertyName; _endValue = endValue; }
	internal override void Prepare(object target)
	{
		_start = (Color)GoMember.Bind(target, _name, out _set);
		_end = isRelative ? new Color(_start.r + _endValue.r, _start.g + _endValue.g, _start.b + _endValue.b, _start.a + _endValue.a) : _endValue;
	}
	internal override void Apply(object target, float t)
	{
		_set(new Color(_start.r + (_end.r - _start.r) * t, _start.g + (_end.g - _start.g) * t, _start.b + (_end.b - _start.b) * t, _start.a + (_end.a - _start.a) * t));
	}
}

/// <summary>Finds a public instance property or field by name: returns its value and a setter.</summary>
internal static class GoMember
{
	internal static object Bind(object target, string name, out Action<object> set)
	{
		var type = target.GetType();
		var p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (p != null) { set = v => p.SetValue(target, v); return p.GetValue(target); }
		var f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (f == null) throw new ArgumentException(type.Name + " has no public property or field " + name);
		set = v => f.SetValue(target, v);
		return f.GetValue(target);
	}
}
