// Plain stand-in for the Unity engine (coroutines and yield instructions), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		internal Action m_activate;
		bool m_allow = true;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_progress; } }
		/// <summary>
		/// Stored but never read here; Unity uses it to order pending async operations.
		/// </summary>
		public int priority { get; set; }
		public bool allowSceneActivation
		{
			get { return m_allow; }
			set { m_allow = value; if (value && m_activate != null && m_progress >= 0.9f && !m_done) { var a = m_activate; m_activate = null; a(); } }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Fixed, Child, Www, Async }
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_methodName;
		internal bool m_done;
		internal Wait m_wait;
		internal int m_frame;
		internal float m_until;
		internal object m_waitOn;
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner; m_routine = routine; m_methodName = methodName;
		}

		internal bool OwnerAlive
		{
			get { return !m_owner.m_destroyed && m_owner.m_gameObject != null && !m_owner.m_gameObject.m_destroyed && m_owner.m_gameObject.activeInHierarchy; }
		}

		internal void Step()
		{
			if (m_done) return;
			if (!OwnerAlive) { Finish(); return; }
			m_wait = Wait.None;
			bool more;
			try { more = m_routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (m_done) return;
			if (!more) { Finish(); return; }
			object cur = m_routine.Current;
			m_frame = Time.frameCount;
			m_waitOn = cur;
			switch (cur)
			{
				case WaitForSeconds ws: m_wait = Wait.Seconds; m_until = Time.time + ws.m_seconds; break;
				case WaitForEndOfFrame _: m_wait = Wait.EndOfFrame; m_frame = Coroutines.s_inEndOfFrame ? Time.frameCount : Time.frameCount - 1; break;
				case WaitForFixedUpdate _: m_wait = Wait.Fixed; break;
				case Coroutine c: WaitFor(c); break;
				case IEnumerator ie: WaitFor(m_owner.StartCoroutine(ie)); break;
				case WWW _: m_wait = Wait.Www; break;
				case AsyncOperation _: m_wait = Wait.Async; break;
				default: m_wait = Wait.NextFrame; break;
			}
		}

		void WaitFor(Coroutine c)
		{
			if (c == null || c.m_done) { m_wait = Wait.NextFrame; return; }
			m_wait = Wait.Child;
			m_waitOn = c;
			c.m_waiters.Add(this);
		}

		internal void Finish()
		{
			if (m_done) return;
			m_done = true;
			Coroutines.s_all.Remove(this);
			foreach (Coroutine w in m_waiters.ToArray())
				if (!w.m_done && w.m_wait == Wait.Child && w.m_waitOn == this) w.Step();
		}

		internal bool Ready(Wait pass)
		{
			if (m_done) return false;
			switch (m_wait)
			{
				case Wait.NextFrame: return pass == Wait.NextFrame && m_frame < Time.frameCount;
				case Wait.Seconds: return pass == Wait.NextFrame && m_frame < Time.frameCount && Time.time >= m_until - Time.Tolerance;
				case Wait.Www: return pass == Wait.NextFrame && m_frame < Time.frameCount && ((WWW)m_waitOn).isDone;
				case Wait.Async: return pass == Wait.NextFrame && m_frame < Time.frameCount && ((AsyncOperation)m_waitOn).isDone;
				case Wait.EndOfFrame: return pass == Wait.EndOfFrame && m_frame < Time.frameCount;
				case Wait.Fixed: return pass == Wait.Fixed;
				default: return false;
			}
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_all = new List<Coroutine>();
		internal static bool s_inEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, methodName);
			s_all.Add(co);
			co.Step();
			return co;
		}

		internal static void Resume(Coroutine.Wait pass)
		{
			if (pass == Coroutine.Wait.EndOfFrame) s_inEndOfFrame = true;
			try
			{
				foreach (Coroutine co in s_all.ToArray())
				{
					if (co.m_done) continue;
					if (!co.OwnerAlive) { co.Finish(); continue; }
					if (co.Ready(pass)) co.Step();
				}
			}
			finally { s_inEndOfFrame = false; }
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_all.ToArray())
				if (co.m_owner == owner) co.Finish();
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in s_all.ToArray())
				if (co.m_owner == owner && match(co)) co.Finish();
		}

		internal static void Clear() { s_all.Clear(); s_inEndOfFrame = false; }
	}
}
