// Stand-in for UnityEngine's 2D physics pieces the scripts use (Rigidbody2D, Collider2D, CircleCollider2D, Collision2D): bodies move by their velocity each frame; colliders touch when their bounds overlap.
using System;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		// No gravity or contacts are simulated: a body only moves by its velocity.
		internal override void EngineUpdate()
		{
			if (transform == null || velocity == Vector2.zero) return;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		protected Vector3 Scale { get { return transform != null ? transform.lossyScale : Vector3.one; } }
		protected Vector3 WorldCenter { get { Vector3 s = Scale; Vector3 p = transform != null ? transform.position : Vector3.zero; return new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, 0f); } }
		internal virtual Bounds WorldBounds { get { return new Bounds(WorldCenter, Vector3.zero); } }
		public bool IsTouching(Collider2D collider)
		{
			if (collider == null || !enabled || !collider.enabled) return false;
			return WorldBounds.Intersects(collider.WorldBounds);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds { get { Vector3 s = Scale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Bounds(WorldCenter, new Vector3(r * 2f, r * 2f, 0f)); } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; set; }
	}
}
