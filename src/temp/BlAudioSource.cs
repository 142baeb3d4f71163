// BlSoundManager가 관리하는 AudioSource 래퍼.
public class BlAudioSource
{
	public enum Type
	{
		BGM,
		Effect,
	}

	// TZSoundManager 채널 (All = 제한 없는 채널)
	public enum Track
	{
		All = 0,
	}

	// 재생하던 클립이 끝나면 호출
	public delegate void Callback(BlAudioSource audioSource);

	public Callback callBack;

	private UnityEngine.AudioSource m_audioSource;
	private Type m_soundType = Type.Effect;
	private float m_volume = 1.0f;
	/// <summary>
	/// Holds the master volume from the manager's last MasterVolumeChangedWithVolume event. It
	/// starts at 1, so volume passes through unchanged until that first event.
	/// </summary>
	private float m_masterVolume = 1.0f;
	/// <summary>
	/// m_bPlaying and m_bPaused are the wrapper's own record of playback. OnUpdate uses them to
	/// tell a clip that ended by itself from one that is paused or was never started.
	/// </summary>
	private bool m_bPlaying = false;
	private bool m_bPaused = false;

	public UnityEngine.AudioSource audioSource
	{
		get { return m_audioSource; }
		set { m_audioSource = value; }
	}

	public UnityEngine.AudioClip clip
	{
		get { return m_audioSource.clip; }
		set { m_audioSource.clip = value; }
	}

	public Type SoundType
	{
		get { return m_soundType; }
		set { m_soundType = value; }
	}

	public bool isPlaying
	{
		get { return m_audioSource.isPlaying; }
	}

	public bool loop
	{
		get { return m_audioSource.loop; }
		set { m_audioSource.loop = value; }
	}

	public float time
	{
		get { return m_audioSource.time; }
		set { m_audioSource.time = value; }
	}

	// 마스터 볼륨을 곱하기 전의 볼륨
	public float volume
	{
		get { return m_volume; }
		set
		{
			m_volume = value;
			// For example, a volume of 0.5 with a master of 0.8 sets the source to 0.4.
			m_audioSource.volume = m_volume * m_masterVolume;
		}
	}

	public bool mute
	{
		get { return m_audioSource.mute; }
		set { m_audioSource.mute = value; }
	}

	public void Play()
	{
		m_audioSource.Play();
		m_bPlaying = true;
		m_bPaused = false;
	}

	public void PlayAtTime(float timePoint)
	{
		m_audioSource.time = timePoint;
		Play();
	}

	public void PlayDelayed(float delay)
	{
		m_audioSource.PlayDelayed(delay);
		m_bPlaying = true;
		m_bPaused = false;
	}

	public void PlayOneShot(UnityEngine.AudioClip audioClip)
	{
		// Does not set m_bPlaying, so a one-shot sound alone never triggers callBack.
		m_audioSource.PlayOneShot(audioClip);
	}

	public void PlayOneShot(UnityEngine.AudioClip audioClip, float volumeScale)
	{
		m_audioSource.PlayOneShot(audioClip, volumeScale);
	}

	public void Pause()
	{
		m_audioSource.Pause();
		m_bPaused = true;
	}

	public void UnPause()
	{
		m_audioSource.UnPause();
		m_bPaused = false;
	}

	// 멈춘 것은 끝난 것이 아니므로 callBack을 부르지 않는다.
	public void Stop()
	{
		m_audioSource.Stop();
		m_bPlaying = false;
		m_bPaused = false;
	}

	/// <summary>
	/// The owner must call this every frame. The flag is cleared before callBack runs, so the
	/// callback can call Play again and be tracked afresh.
	/// </summary>
	public void OnUpdate()
	{
		if(m_audioSource == null || m_bPlaying == false || m_bPaused == true)
		{
			return;
		}

		if(m_audioSource.isPlaying == false)
		{
			m_bPlaying = false;

			if(callBack != null)
			{
				callBack(this);
			}
		}
	}

	/// <summary>
	/// Only OnUpdate checks for a null source; the other members expect it to be set.
	/// </summary>
	public void DestroyAudioSource()
	{
		if(m_audioSource != null)
		{
			m_audioSource.Stop();
			UnityEngine.Object.Destroy(m_audioSource);
			m_audioSource = null;
		}
	}

	public void ManagerEventHandler(BlSoundManager sender, BlSoundManager.ManagerEvent managerEvent, object data)
	{
		if(managerEvent == BlSoundManager.ManagerEvent.MasterVolumeChangedWithVolume)
		{
			m_masterVolume = (float)data;
			// Setting volume again reapplies the stored volume with the new master. The data must
			// be a boxed float, or the cast throws InvalidCastException.
			volume = m_volume;
		}
	}
}
