/*
 * Drives a sprite particle emitter from fixed-step physics ticks. The serializable settings
 * classes hold per-particle ranges for scaling, rotation, velocity, acceleration and opacity.
 * BlParticleSystem waits out startDelay, then starts its BlParticleEmitter and advances it on
 * every FixedUpdate. When looping is set, the emitter is started again each time it reports itself
 * inactive.
 */
using UnityEngine;
using System;

[Serializable]
public class BlParticleSystemTransformOverLifeTime
{
	// Scaling
	public Vector2 scaleSpeedValueMin;
	public Vector2 scaleSpeedValueMax;
	// Rotating
	public Vector3 rotationSpeedMin;
	public Vector3 rotationSpeedMax;
	// scales the height proportionally to the width
	public bool scaleWithFixedAspectRatio = true;
}

[Serializable]
public class BlParticleSystemPhysicsOverLifeTime
{
	public Vector2 velocityMin;
	public Vector2 velocityMax;
	public Vector2 accelerationMin;
	public Vector2 accelerationMax;
}

[Serializable]
public class BlParticleSystemOpacityOverLifeTime
{
	public enum ValueType
	{
		AbsoluteValue,
		Percent,
	};
	
	public ValueType changeOpacityWith;
	public float opacityChangeValueMin;
	public float opacityChangeValueMax;
}

[Serializable]
public class BlParticleSystemTest
{
	public bool test1;
	public bool test2;
}

public class BlParticleSystem : MonoBehaviour
{
	public bool looping;
	public float duration = 1.0f;
	public float startDelay;
	public Sprite[] spriteArray;
	public Vector2 gravity = Vector2.zero;
	
	public BlParticleSystemEmissionLife emissionLife;
	public BlParticleSystemEmissionGenerationCondition emissionGenerationCondition;
	public BlParticleSystemEmissionTransform emissionTransform;
	public BlParticleSystemEmissionOpacity emissionOpacity;
	
	public BlParticleSystemTransformOverLifeTime transformOverLifeTime;
	public BlParticleSystemPhysicsOverLifeTime physicsOverLifeTime;
	public BlParticleSystemOpacityOverLifeTime opacityOverLifeTime;
	
	private BlParticleEmitter emitter = new BlParticleEmitter();
	float playTime = 0.0f;
	bool started = false;
	
	void Start ()
	{
		emitter.owner = this;
		
		playTime = 0;
		started = false;
	}
	
	void FixedUpdate()
	{
		// The delay check runs before playTime grows, so a zero startDelay starts on the first
		// tick. With startDelay 0.05 and a 0.02 step, playTime reads 0, 0.02, 0.04 and 0.06, and
		// the emitter starts on the fourth tick. playTime stops growing once the emitter has
		// started.
		if (started == false && playTime >= startDelay)
		{
			started = true;
			emitter.Start();
		}
		else
		{
			playTime += Time.fixedDeltaTime;
		}
		
		if (started == true)
		{
			emitter.OnFixedUpdate();
		}
		
		// Looping restart: with a positive startDelay the delay is counted again from zero;
		// otherwise the emitter restarts within this same tick.
		if (started == true && emitter.active == false && looping)
		{
			playTime = 0;
			started = false;
			if (startDelay <= 0)
			{
				started = true;
				emitter.Start();
			}
		}
	}
}
