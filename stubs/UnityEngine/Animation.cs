// Stand-in for the engine's legacy Animation: named clips the host adds, played on the frame clock (no pose is sampled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		/// <summary>The default clip (the first one added unless set).</summary>
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();
		List<string> queued = new List<string>();

		/// <summary>Host side: adds the clip under newName (the clip takes that name if it has none).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (string.IsNullOrEmpty(clip.name)) clip.name = newName;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}

		public AnimationState this[string name] => states.Find(s => s.name == name);
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public bool isPlaying => states.Exists(s => s.enabled);

		public bool Play()
		{
			if (clip == null) return false;
			if (!states.Exists(s => s.clip == clip)) AddClip(clip, clip.name);
			return Play(states.Find(s => s.clip == clip).name);
		}

		/// <summary>Stops the other clips (rewinding them) and plays this one from where it is.</summary>
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) return false;
			foreach (var o in states) if (o != s) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			return true;
		}

		/// <summary>Plays after everything playing now has stopped.</summary>
		public AnimationState PlayQueued(string animation)
		{
			var s = this[animation];
			if (s != null) { if (isPlaying) queued.Add(animation); else Play(animation); }
			return s;
		}

		public void Stop(string name)
		{
			var s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		void Start()
		{
			if (playAutomatically && clip != null) Play();
		}

		/// <summary>Advances playing clips by deltaTime * speed; Loop, PingPong and ClampForever run on, others stop and rewind at their end.</summary>
		void Update()
		{
			foreach (var s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				var w = s.clip.wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
				if (s.speed >= 0f ? s.time >= s.clip.length : s.time <= 0f) { s.enabled = false; s.time = 0f; }
			}
			if (queued.Count > 0 && !isPlaying) { Play(queued[0]); queued.RemoveAt(0); }
		}
	}

	[Serializable]
	public class AnimationState
	{
		internal string name;
		internal AnimationClip clip;
		internal bool enabled;
		internal float time;

		public float speed { get; set; } = 1f;
		/// <summary>Time over clip length; not wrapped, so it passes 1 (or 0 backwards) on clips that run on.</summary>
		public float normalizedTime
		{
			get => clip.length > 0f ? time / clip.length : 0f;
			set => time = value * clip.length;
		}
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds; set by the host.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public enum WrapMode { Loop = 2, PingPong = 4, ClampForever = 8 }
}
