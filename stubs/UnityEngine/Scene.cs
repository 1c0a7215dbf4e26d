// Plain stand-in for the Unity engine (the scene registry and object lifecycle), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		struct PendingDestroy { public Object obj; public float due; }
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();

		internal static void Register(GameObject go)
		{
			go.m_isAsset = false;
			objects.Add(go);
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0) obj.m_pendingDestroy = true;
			s_destroys.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0, t) });
		}

		internal static void ProcessDestroys()
		{
			var due = new List<Object>();
			for (int i = 0; i < s_destroys.Count; i++)
				if (s_destroys[i].due <= Time.time + Time.Tolerance) { due.Add(s_destroys[i].obj); s_destroys.RemoveAt(i--); }
			foreach (Object o in due)
				if (Object.IsAlive(o)) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform t) Debug.LogError("Destroying the Transform of '" + t.gameObject.name + "' is not allowed; destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroying) return;
			c.m_destroying = true;
			if (c is MonoBehaviour mb) Shutdown(mb, c.gameObject.activeInHierarchy);
			c.gameObject.m_components.Remove(c);
			c.m_destroyed = true;
		}

		static void Shutdown(MonoBehaviour mb, bool active)
		{
			if (active && mb.m_enabled && mb.m_awakened && mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Call(mb, "OnDisable"); }
			Coroutines.StopAll(mb);
			Invokes.Cancel(mb, null);
			if (mb.m_awakened) Messages.Call(mb, "OnDestroy");
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.m_destroying) return;
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree) go.m_destroying = true;
			foreach (GameObject go in tree)
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed) Shutdown(mb, active);
			}
			Transform p = root.transform.m_parent;
			if (p != null) { p.m_children.Remove(root.transform); root.transform.m_parent = null; }
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components) c.m_destroyed = true;
				go.m_destroyed = true;
				objects.Remove(go);
			}
			behaviours.RemoveAll(b => b.m_destroyed);
		}

		internal static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_children) Collect(c.gameObject, list);
		}

		// Fires Awake/OnEnable or OnDisable on the part of the tree under 'go' whose activeInHierarchy changed.
		internal static void Propagate(GameObject go, bool activating, bool isRoot)
		{
			if (go.m_isAsset || (!isRoot && !go.m_activeSelf)) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				if (activating) Activate(mb);
				else
				{
					if (mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Call(mb, "OnDisable"); }
					Coroutines.StopAll(mb);
				}
			}
			foreach (Transform t in go.transform.m_children.ToArray())
				Propagate(t.gameObject, activating, false);
		}

		// Called when a behaviour's object is (or becomes) active in hierarchy.
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awakened)
			{
				mb.m_awakened = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		internal static bool Runnable(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject != null && !mb.m_gameObject.m_destroyed && mb.m_gameObject.activeInHierarchy;
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.m_started && Runnable(mb))
				{
					mb.m_started = true;
					Messages.Call(mb, "Start");
				}
		}

		internal static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_started && Runnable(mb)) Messages.Call(mb, message);
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyGameObject(go);
			objects.Clear();
			behaviours.Clear();
			s_destroys.Clear();
		}
	}
}
