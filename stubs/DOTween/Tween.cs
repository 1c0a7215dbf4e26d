// Plain stand-in for DOTween (Tween, Tweener, Sequence, TweenCallback and the settings extensions),
// written for this project. A tween is a timeline position: DOTween's driver moves root tweens on
// by Time.deltaTime each frame and seeks them there. A Tweener takes its start value the first time
// it is reached (so a tween appended to a Sequence starts from where the earlier ones left the
// target), then writes start..end at the eased factor; a Sequence seeks its children, which run at
// their start times, and fires its callbacks as the timeline passes them. A tween whose target (a
// UnityEngine.Object) has been destroyed is dropped silently.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal const float Eps = 1e-4f; // float sums of frame times within this of the end are at the end
		internal object m_target;
		internal float m_duration, m_elapsed;
		internal Ease m_ease;
		internal TweenCallback m_onComplete;
		internal bool m_killed, m_done;
		internal Sequence m_owner;
		internal int m_frame; // created in this frame: first moved in the next one

		internal Tween(object target, float duration, Ease ease)
		{
			m_target = target;
			m_duration = Math.Max(0f, duration);
			m_ease = ease;
			DOTween.Register(this);
		}

		internal bool TargetGone { get { return m_target is UnityEngine.Object o && !o; } }
		internal Tween Root { get { Tween t = this; while (t.m_owner != null) t = t.m_owner; return t; } }

		// Puts the tween at local time 'time' (0..duration), writing values; inner callbacks fire only if 'callbacks'.
		internal abstract void Seek(float time, bool callbacks);
	}

	public class Tweener : Tween
	{
		readonly Action m_startup;
		readonly Action<float> m_apply;
		bool m_started;

		internal Tweener(object target, float duration, Action startup, Action<float> apply) : base(target, duration, Ease.OutQuad)
		{
			m_startup = startup;
			m_apply = apply;
		}

		internal override void Seek(float time, bool callbacks)
		{
			if (TargetGone) return;
			if (!m_started) { m_started = true; m_startup(); }
			m_apply(Eases.Evaluate(m_ease, m_duration <= 0f ? 1f : time / m_duration));
		}
	}

	public sealed class Sequence : Tween
	{
		class Item { public float time; public Tween tween; public TweenCallback callback; public bool fired; }
		readonly List<Item> m_items = new List<Item>();

		internal Sequence() : base(null, 0f, Ease.Linear) { }

		public Sequence Append(Tween t) { return Add(m_duration, t, null); }
		public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }
		public Sequence AppendInterval(float interval) { m_duration += Math.Max(0f, interval); return this; }
		public Sequence AppendCallback(TweenCallback callback) { return Add(m_duration, null, callback); }

		Sequence Add(float time, Tween t, TweenCallback callback)
		{
			time = Math.Max(0f, time);
			if (t != null)
			{
				if (t == this || t.m_killed || t.m_owner != null) return this;
				DOTween.Unregister(t);
				t.m_owner = this;
				m_duration = Math.Max(m_duration, time + t.m_duration);
			}
			else if (callback == null) return this;
			int i = m_items.Count;
			while (i > 0 && m_items[i - 1].time > time) i--;
			m_items.Insert(i, new Item { time = time, tween = t, callback = callback });
			return this;
		}

		internal override void Seek(float time, bool callbacks)
		{
			if (m_ease != Ease.Linear && m_duration > 0f) time = Eases.Evaluate(m_ease, time / m_duration) * m_duration;
			Tween root = Root;
			foreach (Item it in m_items.ToArray())
			{
				if (root.m_killed) return;
				if (time < it.time - Eps) continue;
				if (it.tween == null)
				{
					if (it.fired) continue;
					it.fired = true;
					if (callbacks) DOTween.Fire(it.callback);
					continue;
				}
				Tween c = it.tween;
				if (c.m_done) continue;
				if (c.TargetGone) { c.m_done = true; continue; }
				float local = time - it.time;
				if (local < c.m_duration - Eps) { c.Seek(Math.Max(0f, local), callbacks); continue; }
				c.Seek(c.m_duration, callbacks);
				c.m_done = true;
				if (callbacks) DOTween.Fire(c.m_onComplete);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		// Tweens play as soon as they are made (the next frame) and there is no pause, so Play only hands the tween back.
		public static T Play<T>(this T t) where T : Tween { return t; }
	}
}
