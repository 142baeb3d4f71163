// Stand-in for UnityEngine's renderers (Renderer, SpriteRenderer, LineRenderer, TrailRenderer): values are kept, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; } = UnityEngine.Rendering.ShadowCastingMode.On;
		// Each renderer has its own material, made on first use.
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material(); return m_Material; }
			set { m_Material = value; }
		}
		public virtual Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		// The sprite's bounds placed at the transform and scaled by it (rotation ignored).
		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				if (sprite == null) return new Bounds(p, Vector3.zero);
				Vector3 s = transform != null ? transform.lossyScale : Vector3.one;
				Bounds b = sprite.bounds;
				Vector3 size = Vector3.Scale(b.size, s);
				return new Bounds(p + Vector3.Scale(b.center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	public sealed class LineRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool autodestruct { get; set; }
		// As in Unity, an auto-destructing trail's object goes once it has stood still for the trail's time.
		Vector3 m_LastPosition;
		float m_Still;
		internal override void EngineUpdate()
		{
			if (!autodestruct || transform == null) return;
			Vector3 p = transform.position;
			m_Still = p == m_LastPosition ? m_Still + Time.deltaTime : 0f;
			m_LastPosition = p;
			if (m_Still >= time) Destroy(gameObject);
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
