// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies move by their velocity (no
// gravity); Engine.PhysicsStep sends OnCollisionEnter. Raycasts find nothing.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>Adds force / mass x fixedDeltaTime to the velocity, as one physics step of the force.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>World bounds: the object's position plus center, scaled by the object's own scale;
		/// empty, at the origin, while the collider is disabled or its object inactive, as in Unity.</summary>
		public override Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 s = transform.localScale;
				Vector3 scale = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
				return new Bounds(transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z),
					new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
			}
		}
	}

	public class Collider2D : Component { }

	/// <summary>What the receiver of OnCollisionEnter hit.</summary>
	public class Collision
	{
		public readonly Collider collider;
		public Collision(Collider other) { collider = other; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit { }
	public struct RaycastHit2D { public Collider2D collider; public Vector2 point; }

	public static class Physics
	{
		/// <summary>There are no 3D ray targets in these scenes.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
	}

	public static class Physics2D
	{
		/// <summary>There are no 2D colliders, so nothing is hit.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerProjectile", "Barrel", "Enemy", "Player" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}
}
