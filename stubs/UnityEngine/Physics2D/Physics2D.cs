// Stand-in for UnityEngine's 2D physics pieces the scripts use (Rigidbody2D, Collider2D, CircleCollider2D, BoxCollider2D, Collision2D): bodies move by their velocity each frame; collider bounds are real geometry.
using System;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool simulated { get; set; } = true;
		public bool fixedAngle { get; set; }
		public Vector2 position { get { return transform != null ? (Vector2)transform.position : Vector2.zero; } set { if (transform != null) transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 force) { if (!isKinematic && mass > 0f) velocity += force / mass * Time.fixedDeltaTime; }
		public void MovePosition(Vector2 p) { position = p; }
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
		public void WakeUp() { }
		public bool IsSleeping() { return velocity == Vector2.zero; }
		// No gravity or contacts are simulated: a body only drifts by its velocity.
		internal override void EngineUpdate()
		{
			if (!simulated || transform == null || velocity == Vector2.zero) return;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
		protected Vector3 WorldCenter { get { Vector3 s = Scale; Vector3 p = transform != null ? transform.position : Vector3.zero; return p + new Vector3(offset.x * s.x, offset.y * s.y, 0f); } }
		protected Vector3 Scale { get { return transform != null ? transform.localScale : Vector3.one; } }
		public virtual Bounds bounds { get { return new Bounds(WorldCenter, Vector3.zero); } }
		public virtual bool OverlapPoint(Vector2 point) { return enabled && bounds.Contains(new Vector3(point.x, point.y, bounds.center.z)); }
		public bool IsTouching(Collider2D collider)
		{
			if (collider == null || !enabled || !collider.enabled) return false;
			Bounds a = bounds, b = collider.bounds;
			a.center = new Vector3(a.center.x, a.center.y, 0f); b.center = new Vector3(b.center.x, b.center.y, 0f);
			return a.Intersects(b);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		float WorldRadius { get { Vector3 s = Scale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r * 2f, r * 2f, 0f)); } }
		public override bool OverlapPoint(Vector2 point) { return enabled && ((Vector2)WorldCenter - point).sqrMagnitude <= WorldRadius * WorldRadius; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds { get { Vector3 s = Scale; return new Bounds(WorldCenter, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f)); } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector2 relativeVelocity { get; set; }
	}
}
