/*
 * Holds the particle system that the controller polls to destroy the effect once playback ends.
 */
using UnityEngine;

public class ZombieDeadEffectScript : MonoBehaviour
{
	public ParticleSystem m_particleSystem;
}
