// Plain stand-in for the Unity engine (Animation, AnimationState, AnimationClip, AnimationCurve), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		readonly Animation m_owner;
		internal int m_startFrame = -1;
		internal float m_startTime;
		internal AnimationState(Animation owner, AnimationClip clip, string name) { m_owner = owner; this.clip = clip; this.name = name; }
		public AnimationClip clip { get; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }

		// A clip is over once the frame it started in has passed and its length has run (blank clips have none), unless it loops.
		internal bool Playing
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return Time.frameCount == m_startFrame || (Time.time - m_startTime) * Math.Abs(speed) < length;
			}
		}
	}

	// Plays nothing: a state with a blank clip is made for any name asked for (objects here carry no art).
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_states.Exists(s => s.Playing); } }

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				AnimationState st = m_states.Find(s => s.name == name);
				if (st == null)
				{
					st = new AnimationState(this, clip != null && clip.name == name ? clip : new AnimationClip { name = name }, name);
					m_states.Add(st);
				}
				return st;
			}
		}
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState(this, clip, newName));
		}

		public bool Play()
		{
			// With no default clip Unity returns false; here a blank clip named as this component
			// is made and played, so this returns true.
			if (clip == null) clip = new AnimationClip { name = name };
			return Play(clip.name);
		}
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in m_states) s.enabled = s == st;
			st.time = 0f;
			st.m_startFrame = Time.frameCount;
			st.m_startTime = Time.time;
			return true;
		}
		/// <summary>
		/// Unity fades to the new state over 0.3 seconds by default; here it switches at once,
		/// exactly as Play.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Evaluates by straight lines between keys, clamped outside them.
	[Serializable]
	public sealed class AnimationCurve
	{
		/// <summary>
		/// Unity's keys property hands out a copy, so editing its elements leaves the curve as it
		/// was; here this public array is the curve itself.
		/// </summary>
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}
		public int length { get { return keys.Length; } }
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
