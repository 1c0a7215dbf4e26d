// Plain stand-in for the Unity engine (message dispatch by method name), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds a method by name on a behaviour's own classes below MonoBehaviour by reflection,
	/// caching each answer, misses included, per type, name and arity. It calls that method with
	/// one argument or none, logs any exception and starts a returned IEnumerator as a coroutine.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

		// Most-derived declaration first; argc -1: the first method of that name, 0 or 1: prefer that arity.
		internal static MethodInfo Find(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			lock (s_cache)
			{
				if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					MethodInfo first = null, best = null;
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n > 1) continue;
						if (first == null) first = m;
						if (n == argc && best == null) best = m;
					}
					if (first != null) { found = best ?? (argc == 0 ? (first.GetParameters().Length == 0 ? first : null) : first); break; }
				}
				s_cache[key] = found;
				return found;
			}
		}

		internal static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null) return false;
			Invoke(mb, m, null, false);
			return true;
		}

		internal static void CallWith(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m != null) Invoke(mb, m, arg, true);
		}

		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (!hasArg && !pt.IsValueType) args = new object[] { null };
				else if (!hasArg) args = new object[] { Activator.CreateInstance(pt) };
				else args = new object[] { arg };
			}
			try
			{
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (Exception ex) { Debug.LogException(ex); }
		}

		internal static bool Send(Component target, string name, object arg, bool hasArg)
		{
			bool any = false;
			foreach (Component c in target.gameObject.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				MethodInfo m = Find(mb.GetType(), name, hasArg ? 1 : 0) ?? Find(mb.GetType(), name, -1);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, arg, hasArg);
			}
			return any;
		}
	}
}
