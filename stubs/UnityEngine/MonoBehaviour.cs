// Plain stand-in for the Unity engine (MonoBehaviour, Invoke), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine, Invoke and message calls by method name go through Messages. Invokes keeps the
	/// timed calls, which Host runs once per frame after Update. A call fires once Time.time
	/// reaches its due time, and a repeating call moves its due time on by its rate, or to now plus
	/// the rate when it has fallen behind.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awakened, m_onEnabled, m_started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, hasArg ? 1 : 0) ?? Messages.Find(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasArg ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			IEnumerator e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return Coroutines.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking() { return Invokes.Any(this, null); }
		public bool IsInvoking(string methodName) { return Invokes.Any(this, methodName); }
	}

	internal static class Invokes
	{
		class Entry { public MonoBehaviour mb; public string name; public float due, rate; public bool dead; }
		static readonly List<Entry> s_list = new List<Entry>();

		internal static void Add(MonoBehaviour mb, string name, float time, float rate)
		{
			if (Messages.Find(mb.GetType(), name, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_list.Add(new Entry { mb = mb, name = name, due = Time.time + Math.Max(0f, time), rate = rate });
		}

		internal static void Cancel(MonoBehaviour mb, string name)
		{
			foreach (Entry e in s_list)
				if (e.mb == (object)mb && (name == null || e.name == name)) e.dead = true;
			s_list.RemoveAll(e => e.dead);
		}

		internal static bool Any(MonoBehaviour mb, string name)
		{
			return s_list.Exists(e => !e.dead && e.mb == (object)mb && (name == null || e.name == name));
		}

		internal static void Run()
		{
			foreach (Entry e in s_list.ToArray())
			{
				if (e.dead || e.due > Time.time + Time.Tolerance) continue;
				if (e.mb.m_destroyed) { e.dead = true; continue; }
				if (e.rate > 0) { e.due += e.rate; if (e.due <= Time.time + Time.Tolerance) e.due = Time.time + e.rate; }
				else e.dead = true;
				MethodInfo m = Messages.Find(e.mb.GetType(), e.name, 0);
				if (m != null) Messages.Invoke(e.mb, m, null, false);
			}
			s_list.RemoveAll(e => e.dead);
		}

		internal static void Clear() { s_list.Clear(); }
	}
}
