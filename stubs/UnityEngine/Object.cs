// Plain stand-in for the Unity engine (UnityEngine.Object: null-equality of destroyed objects, Destroy, Instantiate, Find), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of all engine objects: a destroyed object compares equal to null and converts to false,
	/// and destruction is handed to Scene.
	/// </summary>
	public class Object
	{
		static int s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;
		internal bool m_pendingDestroy;
		internal int m_id = NextId();
		internal static int NextId() { return System.Threading.Interlocked.Increment(ref s_nextId); }

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsAlive(Object o) { return (object)o != null && !o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !IsAlive(a), bn = !IsAlive(b);
			if (an && bn) return (object)a == null || (object)b == null || ReferenceEquals(a, b);
			if (an || bn) return false;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			Scene.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// The flag is ignored here, whereas Unity refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj)) return;
			Scene.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
			go.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Scene.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Scene.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Scene.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}
}
