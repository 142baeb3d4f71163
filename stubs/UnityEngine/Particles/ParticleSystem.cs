// Stand-in for UnityEngine's particles (ParticleSystem and the legacy EllipsoidParticleEmitter/ParticleRenderer): particles are counted and age in game time; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// Unity's defaults for a new system: 10 particles a second, each living 5 s.
		const float EmissionRate = 10f, StartLifetime = 5f;
		readonly List<float> m_Left = new List<float>();
		bool m_Playing, m_Paused;
		float m_EmitCarry;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSpeed { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;
		public float time { get; set; }
		public int particleCount { get { return m_Left.Count; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		// Like Unity's, these act on the child systems too.
		IEnumerable<ParticleSystem> Family { get { return gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; } }
		public void Play() { foreach (ParticleSystem p in Family) { if (!p.m_Paused) p.time = 0f; p.m_Playing = true; p.m_Paused = false; } }
		public void Stop() { foreach (ParticleSystem p in Family) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { foreach (ParticleSystem p in Family) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() { foreach (ParticleSystem p in Family) p.m_Left.Clear(); }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { m_Left.Add(lifetime); }

		void Step(float dt)
		{
			for (int i = m_Left.Count - 1; i >= 0; i--)
				if ((m_Left[i] -= dt) <= 0f) m_Left.RemoveAt(i);
			if (!m_Playing) return;
			time += dt;
			if (enableEmission)
			{
				m_EmitCarry += EmissionRate * dt;
				while (m_EmitCarry >= 1f) { m_EmitCarry -= 1f; m_Left.Add(StartLifetime); }
			}
			if (time >= duration)
			{
				if (loop) time -= duration;
				else m_Playing = false;
			}
		}
		internal override void EngineOnAdded() { if (playOnAwake) { m_Playing = true; time = 0f; } }
		internal override void EngineUpdate() { if (!m_Paused) Step(Time.deltaTime); }
	}

	// Legacy particles (Unity 4 era; gone from later engines): emits 50 particles a second, each living 3 s.
	public sealed class EllipsoidParticleEmitter : Component
	{
		const float Energy = 3f, Emission = 50f;
		readonly List<float> m_Left = new List<float>();
		float m_Carry;
		public Vector3 localVelocity { get; set; }
		public void ClearParticles() { m_Left.Clear(); }
		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			for (int i = m_Left.Count - 1; i >= 0; i--) if ((m_Left[i] -= dt) <= 0f) m_Left.RemoveAt(i);
			m_Carry += Emission * dt;
			while (m_Carry >= 1f) { m_Carry -= 1f; m_Left.Add(Energy); }
		}
	}

	public sealed class ParticleRenderer : Renderer { }
}
