// Plain stand-in for the Unity engine (Object.Instantiate: cloning objects by reflection), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original.m_destroyed) throw new MissingReferenceException("The object of type '" + original.GetType().Name + "' has been destroyed but you are still trying to access it.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Objects that are neither game objects nor components are copied with
				// MemberwiseClone, so their reference fields stay shared with the original; Unity
				// copies such objects through their serialized data.
				var copy = (Object)MemberwiseCopy(original);
				copy.m_name = original.name + "(Clone)";
				copy.m_id = Object.NextId();
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcGo, null, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
			root.m_name = srcGo.m_name + "(Clone)";
			root.transform.position = position ?? srcGo.transform.position;
			root.transform.rotation = rotation ?? srcGo.transform.rotation;
			var tree = new List<GameObject>();
			Scene.Collect(root, tree);
			foreach (GameObject go in tree) Scene.Register(go);
			if (root.activeInHierarchy) Scene.Propagate(root, true, true);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.m_name, true) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = go.CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.m_children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// The fields Unity would serialize (public or [SerializeField], not static, readonly, [NonSerialized] or delegates;
		// every field but readonly ones for the engine's own components) are copied: Unity objects inside the cloned tree
		// are re-pointed at their clones, arrays, lists, dictionaries and [Serializable] class values are copied.
		// Other fields keep what the new object's constructor gave them.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool engine = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || depth > 8) return v;
			if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array arr)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			// Unity does not serialize dictionaries, so its clones keep the dictionary the
			// constructor gave them. Here dictionary fields are copied like lists, with values
			// deep-copied and keys shared.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
				return nd;
			}
			if (Attribute.IsDefined(t, typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && t.Assembly != typeof(object).Assembly)
			{
				object n = Activator.CreateInstance(t);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, n, map, depth + 1);
				return n;
			}
			return v;
		}

		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCopy(object o) { return s_memberwise.Invoke(o, null); }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}
}
