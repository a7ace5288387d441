// Stand-in for the PlayMaker runtime types the custom actions use: FsmStateAction, Fsm, Fsm variables and attributes.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>The state machine an action runs in; the host sets its GameObject.</summary>
	public class Fsm
	{
		public GameObject GameObject;

		/// <summary>The FSM's own object; null if no owner-default is given.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			return GameObject;
		}
	}

	/// <summary>A state action; the host calls Reset, OnEnter and OnUpdate and reads Finished.</summary>
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; } = new Fsm();

		public GameObject Owner { get => Fsm.GameObject; set => Fsm.GameObject = value; }

		public bool Finished { get; set; }

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }

		public void Finish() => Finished = true;
	}

	public class FsmFloat
	{
		public float Value { get; set; }
		public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
	}

	public class FsmString
	{
		public string Value { get; set; }
		public static implicit operator FsmString(string value) => new FsmString { Value = value };
	}

	public class FsmOwnerDefault { }

	[AttributeUsage(AttributeTargets.All)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type0) { }
	}
}
