// Stand-in for UnityEngine's 2D physics pieces the scripts use (Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Collision2D): bodies move by their velocity each frame; colliders touch when their bounds overlap, and a body's object gets OnCollisionEnter2D/Stay2D/Exit2D for the colliders its own colliders touch (none unless one of the two is a dynamic body).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
		// No gravity or contact forces are simulated: a body only moves by its velocity.
		internal override void EngineUpdate()
		{
			if (transform == null) return;
			if (velocity != Vector2.zero)
			{
				Vector3 p = transform.position;
				transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
			}
			Collider2D[] own = gameObject.GetComponents<Collider2D>();
			var now = new HashSet<Collider2D>(own.Length == 0 ? new Collider2D[0] : Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject != gameObject
				&& !(isKinematic && !c.GetComponents<Rigidbody2D>().Any(r => !r.isKinematic)) && own.Any(o => o.IsTouching(c))));
			foreach (Collider2D c in now) gameObject.SendMessage(touching.Contains(c) ? "OnCollisionStay2D" : "OnCollisionEnter2D", new Collision2D { collider = c }, SendMessageOptions.DontRequireReceiver);
			foreach (Collider2D c in touching.Where(c => !now.Contains(c)).ToList()) gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = c }, SendMessageOptions.DontRequireReceiver);
			touching.Clear();
			touching.UnionWith(now);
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

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Bounds WorldBounds { get { Vector3 s = Scale; return new Bounds(WorldCenter, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f)); } }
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
