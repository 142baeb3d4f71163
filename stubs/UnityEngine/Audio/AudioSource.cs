// Stand-in for UnityEngine's AudioSource and AudioClip: no sound is made; a clip "plays" for its length in game time.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// A blank placeholder clip lasts this long.
		public const float PlaceholderLength = 1f;
		public float length { get; set; } = PlaceholderLength;
		public bool preloadAudioData { get; set; } = true;
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
	}

	public sealed class AudioSource : Behaviour
	{
		readonly List<float> m_OneShotsLeft = new List<float>();
		bool m_Playing, m_Paused;
		float m_Delay;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShotsLeft.Count > 0; } }

		public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; time = 0f; m_Delay = 0f; }
		public void PlayDelayed(float delay) { Play(); if (m_Playing) m_Delay = delay; }
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		/// <summary>
		/// volumeScale is ignored in this stub, unlike Unity, where it scales the one-shot's
		/// loudness; only the clip's length is kept and counted down each frame.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) m_OneShotsLeft.Add(oneShot.length); }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { m_Paused = false; }
		public void Stop() { m_Playing = false; m_Paused = false; time = 0f; m_Delay = 0f; m_OneShotsLeft.Clear(); }

		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
				if ((m_OneShotsLeft[i] -= dt) <= 0f) m_OneShotsLeft.RemoveAt(i);
			if (!m_Playing || m_Paused) return;
			if (m_Delay > 0f) { m_Delay -= dt; return; }
			time += dt;
			float len = clip != null ? clip.length : 0f;
			if (time >= len)
			{
				if (loop && len > 0f) time %= len;
				else { m_Playing = false; time = 0f; }
			}
		}
	}
}
