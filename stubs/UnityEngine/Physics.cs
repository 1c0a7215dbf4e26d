// Plain stand-in for the Unity engine (colliders: state only, no physics simulation), written for this project.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { }
}
