using UnityEngine;

public class ZombieDeadEffectController : MonoBehaviour {

	ZombieDeadEffectScript script;
	
	ParticleSystem m_particleSystem;

	// Use this for initialization
	void Start()
	{
		script = GetComponentInChildren<ZombieDeadEffectScript>();

		m_particleSystem = script.m_particleSystem;
	}
	// Update is called once per frame
	void Update()
	{
		if(!m_particleSystem.isPlaying)
			DestroyObject(gameObject);
	}
}
