// Stand-in for the Unity engine's 2D physics pieces that src/ touches: Rigidbody2D (gravity,
// drag, velocity, forces, MovePosition), the 2D colliders, AreaEffector2D and Collision2D.
// No contacts are solved here: the host (a test or the example) sends trigger and collision
// messages itself.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum CollisionDetectionMode2D { Discrete, Continuous }
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		internal Vector2? moveTarget;

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		public void MovePosition(Vector2 p) => moveTarget = p;

		/// <summary>One fixed step of this body, run by the host after FixedUpdate.</summary>
		internal void Step(float dt)
		{
			if (moveTarget.HasValue)
			{
				position = moveTarget.Value;
				moveTarget = null;
				return;
			}
			if (!isKinematic)
			{
				Vector2 v = velocity + new Vector2(0, -9.81f * gravityScale * dt);
				v *= 1f / (1f + dt * drag);
				if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
				if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
				velocity = v;
			}
			if (velocity != Vector2.zero) position += velocity * dt;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D { }

	public class AreaEffector2D : Behaviour
	{
		public float forceMagnitude { get; set; }
	}

	/// <summary>Made by the host for the collision messages.</summary>
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}
}
