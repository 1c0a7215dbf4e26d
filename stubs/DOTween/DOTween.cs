// Plain stand-in for DOTween (the DOTween class and its frame driver), written for this project.
// Root tweens live in one list; a hidden "[DOTween]" GameObject (DontDestroyOnLoad, made on first use
// and made again when it has been destroyed, as Host.Reset does) moves them on in its Update by
// Time.deltaTime. A tween reaching its end fires OnComplete and is killed. Kill(target) and KillAll
// stop root tweens (a tween inside a Sequence goes with its Sequence); with complete they first jump
// to the end and fire OnComplete (a Sequence's inner callbacks are skipped then). An exception from a
// callback is logged, as the engine logs one from a message, and the other tweens go on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static Driver s_driver;

		public static Sequence Sequence() { return new Sequence(); }

		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			int n = 0;
			foreach (Tween t in s_tweens.ToArray())
				if (!t.m_killed && ReferenceEquals(t.m_target, targetOrId)) { Kill(t, complete); n++; }
			return n;
		}

		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (Tween t in s_tweens.ToArray())
				if (!t.m_killed) { Kill(t, complete); n++; }
			return n;
		}

		internal static void Kill(Tween t, bool complete)
		{
			if (t.m_killed) return;
			if (complete && !t.TargetGone) t.Seek(t.m_duration, false);
			Finish(t, complete && !t.TargetGone);
		}

		static void Finish(Tween t, bool fire)
		{
			if (t.m_killed) return;
			t.m_killed = true;
			s_tweens.Remove(t);
			if (fire) Fire(t.m_onComplete);
		}

		internal static void Register(Tween t)
		{
			if (s_driver == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_driver = go.AddComponent<Driver>();
			}
			t.m_frame = Time.frameCount;
			s_tweens.Add(t);
		}

		internal static void Unregister(Tween t) { s_tweens.Remove(t); }

		internal static void Fire(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Step(float dt)
		{
			foreach (Tween t in s_tweens.ToArray())
			{
				if (t.m_killed || t.m_frame == Time.frameCount) continue;
				if (t.TargetGone) { Finish(t, false); continue; }
				t.m_elapsed += dt;
				bool end = t.m_elapsed >= t.m_duration - Tween.Eps;
				t.Seek(end ? t.m_duration : t.m_elapsed, true);
				if (end) Finish(t, true);
			}
		}

		// The driver. When it is destroyed (the engine's Host.Reset clears the scene) the tweens go with it.
		sealed class Driver : MonoBehaviour
		{
			void Update() { if (s_driver == this) Step(Time.deltaTime); }
			void OnDestroy()
			{
				if (!ReferenceEquals(s_driver, this)) return;
				foreach (Tween t in s_tweens) t.m_killed = true;
				s_tweens.Clear();
			}
		}
	}
}
