// Plain stand-in for the Unity engine (GameObject), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a GameObject's components in a list that starts with its Transform. It creates them
	/// through CreateComponent, so a component's constructor can see its owner, and finds
	/// components and sends messages to them by type or name. It hands registration, activation
	/// changes, hierarchy walks and lookups to Scene.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_dontDestroy;
		internal bool m_destroying;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Scene.Register(this); }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			m_name = name ?? "";
			m_isAsset = true;
			Component.s_constructing = this;
			try { m_transform = new Transform(); }
			finally { Component.s_constructing = null; }
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
		/// any other.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as a tag and null becomes Untagged, whereas Unity throws for a tag
		/// missing from its tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// Plain string equality, so a tag that is not defined gives false with no error, where
		/// Unity logs an error.
		/// </summary>
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_isAsset) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		[Obsolete("use activeSelf / SetActive")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (before != activeInHierarchy) Scene.Propagate(this, !before, true);
		}

		// Unity 4 shortcut properties. Objects here carry no art, so 'animation' adds a blank Animation when the object has none.
		public Animation animation { get { return GetComponent<Animation>() ?? AddComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no component type named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = CreateComponent(type);
			m_components.Add(c);
			if (c is MonoBehaviour mb && !m_isAsset)
			{
				Scene.behaviours.Add(mb);
				if (activeInHierarchy) Scene.Activate(mb);
			}
			return c;
		}
		internal Component CreateComponent(Type type)
		{
			GameObject prev = Component.s_constructing;
			Component.s_constructing = this;
			try
			{
				var c = (Component)Activator.CreateInstance(type, true);
				c.m_gameObject = this;
				return c;
			}
			finally { Component.s_constructing = prev; }
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public Component GetComponentInChildren(Type type) { return First<Component>(type, true, false); }
		public T GetComponentInChildren<T>() { return First<T>(typeof(T), true, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect<Component>(type, true, false, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), true, false, includeInactive).ToArray(); }
		public Component GetComponentInParent(Type type) { return First<Component>(type, false, true); }
		public T GetComponentInParent<T>() { return First<T>(typeof(T), false, true); }

		T First<T>(Type type, bool children, bool parents)
		{
			List<T> l = Collect<T>(type, children, parents, false);
			return l.Count > 0 ? l[0] : default(T);
		}

		List<T> Collect<T>(Type type, bool children, bool parents, bool includeInactive)
		{
			var list = new List<T>();
			var gos = new List<GameObject>();
			if (children) Scene.Collect(this, gos);
			else if (parents) for (Transform t = m_transform; t != null; t = t.m_parent) gos.Add(t.gameObject);
			else gos.Add(this);
			foreach (GameObject go in gos)
			{
				if ((children || parents) && !includeInactive && !go.activeInHierarchy && !go.m_isAsset) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			}
			return list;
		}

		// ---- messages (not delivered to objects that are inactive in the hierarchy)
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			if (!activeInHierarchy) return;
			if (!Messages.Send(m_transform, methodName, value, hasArg) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			for (Transform t = m_transform; t != null; t = t.m_parent)
				any |= Messages.Send(t, methodName, value, value != null);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			var gos = new List<GameObject>();
			Scene.Collect(this, gos);
			bool any = false;
			foreach (GameObject go in gos)
				if (go.activeInHierarchy) any |= Messages.Send(go.m_transform, methodName, parameter, parameter != null);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- lookup
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.m_destroyed || go.m_name != first || (rooted && go.m_transform.m_parent != null)) continue;
				GameObject found = slash < 0 ? go : go.m_transform.Find(path.Substring(slash + 1))?.gameObject;
				if (found != null && found.activeInHierarchy) return found;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// Any tag string is searched for here, whereas Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Scene.objects.ToArray())
				if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Scene.objects.FindAll(go => !go.m_destroyed && go.m_tag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
