// Stand-in for UnityEngine's particles (ParticleSystem and the legacy EllipsoidParticleEmitter/ParticleRenderer): particles are counted and age in game time; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public sealed class ParticleSystem : Component
	{
		readonly List<float> m_Ages = new List<float>();
		readonly List<float> m_Lifetimes = new List<float>();
		bool m_Playing, m_Paused;
		float m_EmitCarry;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public float time { get; set; }
		public int particleCount { get { return m_Ages.Count; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused && m_Ages.Count == 0; } }

		ParticleSystem[] Family(bool withChildren)
		{
			if (!withChildren || gameObject == null) return new[] { this };
			List<ParticleSystem> r = new List<ParticleSystem> { this };
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>()) if (p != this) r.Add(p);
			return r.ToArray();
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { if (!p.m_Paused) p.time = 0f; p.m_Playing = true; p.m_Paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { p.m_Ages.Clear(); p.m_Lifetimes.Clear(); } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) if (p.m_Playing || p.m_Ages.Count > 0) return true; return false; }
		public void Emit(int count) { for (int i = 0; i < count; i++) Add(startLifetime); }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { Add(lifetime); }
		public void Simulate(float t) { Step(t); }
		void Add(float lifetime) { if (m_Ages.Count >= maxParticles) return; m_Ages.Add(0f); m_Lifetimes.Add(lifetime); }

		void Step(float dt)
		{
			for (int i = m_Ages.Count - 1; i >= 0; i--)
			{
				m_Ages[i] += dt;
				if (m_Ages[i] >= m_Lifetimes[i]) { m_Ages.RemoveAt(i); m_Lifetimes.RemoveAt(i); }
			}
			if (!m_Playing) return;
			float before = time;
			time += dt;
			if (time > startDelay && enableEmission)
			{
				m_EmitCarry += emissionRate * (time - System.Math.Max(before, startDelay));
				while (m_EmitCarry >= 1f) { m_EmitCarry -= 1f; Add(startLifetime); }
			}
			if (time >= duration + startDelay)
			{
				if (loop) time -= duration;
				else m_Playing = false;
			}
		}
		internal override void EngineOnAdded() { if (playOnAwake) Play(false); }
		internal override void EngineUpdate() { if (!m_Paused) Step(Time.deltaTime * playbackSpeed); }
	}

	// Legacy particles (Unity 4 era; gone from later engines).
	public class ParticleEmitter : Component
	{
		readonly List<float> m_Ages = new List<float>();
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public bool useWorldSpace { get; set; }
		public int particleCount { get { return m_Ages.Count; } }
		float m_Carry;
		public void ClearParticles() { m_Ages.Clear(); }
		public void Emit() { Emit((int)Random.Range(minEmission, maxEmission)); }
		public void Emit(int count) { for (int i = 0; i < count; i++) m_Ages.Add(Random.Range(minEnergy, maxEnergy)); }
		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			for (int i = m_Ages.Count - 1; i >= 0; i--) if ((m_Ages[i] -= dt) <= 0f) m_Ages.RemoveAt(i);
			if (!enabled || !emit) return;
			m_Carry += Random.Range(minEmission, maxEmission) * dt;
			while (m_Carry >= 1f) { m_Carry -= 1f; m_Ages.Add(Random.Range(minEnergy, maxEnergy)); }
		}
	}

	public sealed class EllipsoidParticleEmitter : ParticleEmitter
	{
		public Vector3 ellipsoid { get; set; } = Vector3.one;
		public float minEmitterRange { get; set; }
	}

	public sealed class ParticleRenderer : Renderer { }
}
