// Plain stand-in for the Unity engine (cameras, renderers, materials, textures: state only, nothing drawn), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public float aspect { get; set; } = 16f / 9f;
		public float fieldOfView { get; set; } = 60f;
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null) { name = name }); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { m_material = value; } }
	}
	public sealed class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		readonly List<Vector3> m_positions = new List<Vector3>();
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount(int count)
		{
			while (m_positions.Count < count) m_positions.Add(Vector3.zero);
			if (m_positions.Count > count) m_positions.RemoveRange(count, m_positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color GetColor(string name) { return m_props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public void SetTextureOffset(string name, Vector2 offset) { m_props[name + "_offset"] = offset; }
		public void SetTextureScale(string name, Vector2 scale) { m_props[name + "_scale"] = scale; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D() : this(2, 2) { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
