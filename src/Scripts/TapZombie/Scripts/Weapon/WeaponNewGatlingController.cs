/*
 * Fires a gatling-style weapon and plays its sounds. Each Fire call aims the hero, lazily fills
 * the object pool with its effect prefabs, reserves damage on the target, and queues two effect
 * capsules: one for the muzzle flash and one for the bullet's flight. When a bullet capsule
 * finishes, EffectCapsuleEventHandler plays the hit effects and may call FirePenetration, which
 * picks another zombie and sends a new bullet and trail from the impact point; its capsule ends in
 * the same handler, so hits can chain. Integer event identifiers given to trigger commands come
 * back as WeaponNewController.Event values in that handler's switch. The sound overrides start or
 * stop clips by name, checking first whether each clip is already playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponNewGatlingController : WeaponNewController
{
	/// <summary>
	/// Always true here, so the SoundActive checks in PlayReadySound and Fire reduce to the
	/// is-playing checks.
	/// </summary>
	protected override bool SoundActive()
	{
		return true;
	}

	/// <summary>
	/// Checking IsPlaying first means repeated calls start at most one copy of the looping idle
	/// clip.
	/// </summary>
	public override void PlayTappingAttackLoopingBackground()
	{
		if (!BlSoundManager.Instance.IsPlaying("gatling_idling_loop.wav"))
		{
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_idling_loop.wav", true);
		}
	}

	public override void StopTappingAttackLoopingBackground()
	{
		if (BlSoundManager.Instance.IsPlaying("gatling_idling_loop.wav"))
		{
			BlSoundManager.Instance.Stop("gatling_idling_loop.wav");
		}
	}

	/// <summary>
	/// The finish clip plays only if the firing loop was running, so ending a tap that never fired
	/// plays no finish sound; the ready clip is stopped either way.
	/// </summary>
	public override void StopTappingAttack()
	{
		if (BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav"))
		{
			StopTappingSound();
			PlayTappingFinishSound();
		}
		StopReadySound();
	}

	public override void StopReadySound()
	{
		if (BlSoundManager.Instance.IsPlaying("gatling_ready.wav"))
		{
			BlSoundManager.Instance.Stop("gatling_ready.wav");
		}
	}

	public override void PlayReadySound()
	{
		if (SoundActive() && !BlSoundManager.Instance.IsPlaying("gatling_ready.wav"))
		{
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_ready.wav", false);
		}
	}

	public override void StopTappingSound()
	{
		if (BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav"))
		{
			BlSoundManager.Instance.Stop("gatling_fire_loop1.wav");
		}
	}

	public override void PlayTappingFinishSound()
	{
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_finish.wav", false);
	}

	/// <summary>
	/// The same speed drives both bullet moves and the penetration trail's move, and half of the
	/// resulting move play time becomes the look-at duration.
	/// </summary>
	public float BulletSpeed()
	{
		return 30f;
	}

	/// <summary>
	/// These prefab names are the pool keys: Fire registers one pooled instance of each when the
	/// key is missing, and Request calls later draw from that pool.
	/// </summary>
	private string FireEffectAutoPrefabName()
	{
		return "Fire_small_wrapper.prefab";
	}

	private string FireEffectTappingPrefabName()
	{
		return "Fire_big_wrapper.prefab";
	}

	private string BulletEffectPrefabName()
	{
		return "WeaponNewGatlingBulletEffect.prefab";
	}

	private string BulletEffectSpeicalAmmoPrefabName()
	{
		return "WeaponNewGatlingSpecialBulletEffect.prefab";
	}

	private string TargetEffectNormalPrefabName()
	{
		return "Damage_general.prefab";
	}

	private string TargetEffectCriticalPrefabName()
	{
		return "Damage_critical.prefab";
	}

	private string TargetEffectPenetrationPrefabName()
	{
		return "Damage_piercing.prefab";
	}

	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal, TrailRenderer trailRenderer)
	{
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);
		ZombieController penetrationTarget = null;
		// Sorting by distance to the bullet makes the loop below settle on the nearest zombie that
		// qualifies, because it breaks at the first match.
		zombieManager.SortByDistanceToObject(bulletTransform.position);
		List<ZombieController> list = zombieManager.ZombieList();
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			ZombieController zombieController = list[i];
			// Skips the zombie just hit, zombies that cannot be attacked, and any zombie whose y
			// is not above bullet y plus PenetrationMinimumDistance; for example, with bullet y 2
			// and a minimum of 1, a zombie at y 3.5 passes and one at y 2.8 is skipped.
			if (zombieController == currentTarget || !zombieController.AttackPossible() || (bulletTransform.position.y + PenetrationMinimumDistance()) >= zombieController.zombieTransform.position.y)
			{
				continue;
			}
			float bulletAngle = bulletTransform.localRotation.eulerAngles.z;
			float targetAngle = BlVector3Extension.ToVector2(bulletTransform.position).Angle(BlVector3Extension.ToVector2(zombieController.zombieTransform.position));
			// DeltaAngle returns the signed shortest difference, wrapping at 360: a bullet angle
			// of 350 and a target angle of 10 give 20, so that zombie is accepted if the allowed
			// difference is at least 20.
			float angleDifference = Mathf.DeltaAngle(bulletAngle, targetAngle);
			if (!(Mathf.Abs(angleDifference) > PenetrationMinimumAngleDifference()))
			{
				penetrationTarget = zombieController;
				break;
			}
		}
		// With no further target the chain ends here; a trail carried from an earlier hop is
		// scheduled for removal, and nothing else is spawned.
		if (penetrationTarget == null)
		{
			if (trailRenderer != null)
			{
				ReserveRemoveTrailEffect(trailRenderer);
			}
			return;
		}
		// The penetration flag later selects the piercing hit effect and tells the handler to read
		// the trail from dataArray[2].
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;
		// Damage is reserved now, before the bullet arrives, just as Fire does for the first
		// target.
		penetrationTarget.DamageReserved_Add(attackInfo.damage);
		GameObject gameObject;
		// Same rule as Fire: special ammo or a tapping attack uses the special bullet prefab.
		if (attackInfo.specialAmmo || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		}
		else
		{
			gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
		Transform transform = gameObject.transform;
		gameObject.tag = EffectObjectTag();
		gameObject.SetActive(true);
		transform.position = bulletTransform.position.ToVector2();
		// The first hop creates the trail; later hops receive it through the trigger data and
		// reuse it.
		if (trailRenderer == null)
		{
			trailRenderer = weaponEffectManager.trailEffectManager.CreateTrailEffect("PenetrateTrail.mat", 0.3f, 0.1f, 0.1f, "Drone", 3);
		}
		// The trail starts at the zombie just hit, while the new bullet starts at the previous
		// bullet's position with z dropped by ToVector2.
		trailRenderer.transform.position = currentTarget.zombieTransform.position;
		EffectCapsule cap = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		cap.UserData(attackInfo);

		var commandMove = cap.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		// A new hit offset is chosen before the bullet's move so that move and the look-at below
		// aim at the same point; the trail move uses a zero offset and heads for the zombie's own
		// position.
		attackInfo.RelocateRelativeHitPosition();
		commandMove.Initialize(BulletSpeed(), transform, penetrationTarget.zombieTransform, attackInfo.relativeHitPosition);

		commandMove = cap.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		commandMove.Initialize(BulletSpeed(), trailRenderer.transform, penetrationTarget.zombieTransform, Vector2.zero);

		// commandMove now refers to the trail's move; it has the same speed and target as the
		// bullet's move.
		cap.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(commandMove.CommandPlayTime() * 0.5f, transform, penetrationTarget.zombieTransform, attackInfo.relativeHitPosition, -90f, true);

		// Passing the trail as a third item gives the handler a data array of length 3, which it
		// uses to carry on or remove the trail.
		cap.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 1, gameObject, penetrationTarget, trailRenderer);
	}

	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
	{
		// The offset is random within plus or minus 0.3 on each axis. The hero faces the offset
		// point, and the same offset is stored as relativeHitPosition so the bullet and hit
		// effects land there too.
		Vector2 hitOffset = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
		heroController.LookAt(target.zombieTransform.position.ToVector2() + hitOffset);
		this.attackSource = attackSource;
		BulletUsed();
		GenerateEmptyCartridge();
		// Each of these blocks runs on every shot but instantiates only when its pool key is
		// missing, so each prefab is loaded once and then reused.
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectAutoPrefabName()))
		{
			GameObject fireAutoObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(FireEffectAutoPrefabName()));
			fireAutoObject.tag = EffectObjectTag();
			fireAutoObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(fireAutoObject, FireEffectAutoPrefabName(), false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectTappingPrefabName()))
		{
			GameObject fireTappingObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(FireEffectTappingPrefabName()));
			fireTappingObject.tag = EffectObjectTag();
			fireTappingObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(fireTappingObject, FireEffectTappingPrefabName(), false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectPrefabName()))
		{
			GameObject bulletObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectPrefabName()));
			bulletObject.tag = EffectObjectTag();
			bulletObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(bulletObject, BulletEffectPrefabName(), false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectSpeicalAmmoPrefabName()))
		{
			GameObject specialBulletObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectSpeicalAmmoPrefabName()));
			specialBulletObject.tag = EffectObjectTag();
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(specialBulletObject, BulletEffectSpeicalAmmoPrefabName(), false);
			specialBulletObject.SetActive(false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()))
		{
			GameObject targetNormalObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));
			targetNormalObject.tag = EffectObjectTag();
			targetNormalObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(targetNormalObject, TargetEffectNormalPrefabName(), false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName()))
		{
			GameObject targetCriticalObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName()));
			targetCriticalObject.tag = EffectObjectTag();
			targetCriticalObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(targetCriticalObject, TargetEffectCriticalPrefabName(), false);
		}
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName()))
		{
			GameObject targetPenetrationObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName()));
			targetPenetrationObject.tag = EffectObjectTag();
			targetPenetrationObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(targetPenetrationObject, TargetEffectPenetrationPrefabName(), false);
		}
		WeaponNewControllerAttackInfo attackInfo;
		// Damage comes from the target's total health and is reserved at once, so other attackers
		// can see damage already on its way.
		attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
		attackInfo.relativeHitPosition = hitOffset;
		target.DamageReserved_Add(attackInfo.damage);
		GameObject fireEffect = null;
		Transform fireTransform = null;
		GameObject bulletEffect;
		if (attackInfo.specialAmmo || attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		}
		else
		{
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
		Transform bulletTransform = bulletEffect.transform;
		// Auto fire uses the small muzzle flash and tapping uses the big one.
		if (attackSource == WeaponNewControllerAttackInfo.Source.Auto)
		{
			fireEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectAutoPrefabName());
		}
		else if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			fireEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectTappingPrefabName());
		}
		fireTransform = fireEffect.transform;
		fireEffect.tag = EffectObjectTag();
		bulletEffect.tag = EffectObjectTag();
		fireEffect.SetActive(true);
		// Stopping, rewinding to time 0 and playing again makes a reused pooled flash replay from
		// its first frame.
		ParticleSystem fireParticle = fireEffect.GetComponentInChildren<ParticleSystem>();
		fireParticle.Stop();
		fireParticle.time = 0f;
		fireParticle.Play();
		bulletEffect.SetActive(true);
		Vector3 weaponPosition = heroController.WeaponPosition();
		fireTransform.position = weaponPosition;
		// The flash is flattened to z 0, while the bullet keeps the weapon's z.
		fireTransform.position = BlVector3Helper.Create(fireTransform.position.x, fireTransform.position.y, 0f);
		bulletTransform.position = weaponPosition;
		// The first capsule holds the flash for 0.2 seconds, then raises event 0 with it, and the
		// handler returns it to the pool.
		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(0.2f, fireEffect);
		fireTransform.rotation = Quaternion.Euler(0f, 0f, -heroController.rotationAngle);
		if (SoundActive())
		{
			// Auto plays a one-shot clip per shot. Tapping starts the looping fire clip only once;
			// StopTappingSound and StopTappingAttack end it.
			if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Auto)
			{
				BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire.wav", false);
			}
			else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping && !BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav"))
			{
				BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_fire_loop1.wav", true);
			}
		}
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 0, fireEffect);
		// The second capsule moves the bullet to the target's hit offset, turns it toward that
		// point over half the flight time, then raises event 1 with the bullet and the target.
		// With no trail item the data array has length 2.
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);
		var commandMove = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		commandMove.Initialize(BulletSpeed(), bulletTransform, target.zombieTransform, attackInfo.relativeHitPosition);

		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(commandMove.CommandPlayTime() * 0.5f, bulletTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90f, true);

		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 1, bulletEffect, target);
	}

	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		switch ((WeaponNewController.Event)eventIdentifier)
		{
		case WeaponNewController.Event.FireEffectFinished:
			// dataArray[0] is the muzzle flash passed by Fire's first capsule.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return((GameObject)dataArray[0]);
			break;
		case WeaponNewController.Event.BulletEffectFinished:
		{
			EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			ZombieController zombieController = (ZombieController)dataArray[1];
			WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)sender.UserData()[0];
			GameObject gameObject = (GameObject)dataArray[0];
			GameObject targetEffect;
			// Critical wins over penetration, so a critical hit on a pierced zombie shows the
			// critical effect.
			if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
			{
				targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
			}
			else if (attackInfo.penetration)
			{
				targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
			}
			else
			{
				targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
			}
			// Chaining needs a remaining count above zero and a passing CheckPenetration for the
			// zombie just hit. The trail is read only when the penetration flag is set, because
			// only FirePenetration's trigger passes a third item.
			if (attackInfo.remainingPenetrationCount > 0 && CheckPenetration(zombieController.attribute.TotalHealth()))
			{
				TrailRenderer trailRenderer = null;
				if (attackInfo.penetration)
				{
					trailRenderer = (TrailRenderer)dataArray[2];
				}
				FirePenetration(zombieController, gameObject.transform, attackInfo, trailRenderer);
			}
			else if (dataArray.Length >= 3)
			{
				TrailRenderer trailRenderer = (TrailRenderer)dataArray[2];
				if (trailRenderer != null)
				{
					ReserveRemoveTrailEffect((TrailRenderer)dataArray[2]);
				}
			}
			// The bullet goes back to the pool only after FirePenetration has read its position.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameObject);
			effectCapsule.UserData(attackInfo);
			targetEffect.tag = EffectObjectTag();
			targetEffect.SetActive(true);
			// The hit capsule notifies the zombie with event 3, pins the hit effect to the zombie
			// at the hit offset, blends its sprite from white alpha 0 to 0.5 over 0.3 seconds,
			// adds the damage number, then raises event 2.
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombieController, zombieController.EffectCapsuleHeroEffectEventHandler, 3, attackInfo);
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(targetEffect.transform, zombieController.zombieTransform, attackInfo.relativeHitPosition);
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(0.3f, zombieController.zombieTransform, zombieController.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f), BlColorHelper.Create(1f, 1f, 1f, 0.5f));
			GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, zombieController, attackInfo);
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 2, targetEffect, zombieController);
			break;
		}
		case WeaponNewController.Event.TargetEffectFinished:
			// This returns every tagged object tied to the capsule's commands, including the hit
			// effect tagged above. The tint is cleared only if the zombie is still in the
			// manager's list.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
			{
				ZombieController targetZombie = (ZombieController)dataArray[1];
				if (TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(targetZombie))
				{
					BlShaderTextureColorBlender.SetBlendingColor(targetZombie.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f));
				}
				break;
			}
		}
	}

	/// <summary>
	/// When a command is canceled because one of its objects was destroyed, the capsule's tagged
	/// effect objects go back to the pool rather than staying out.
	/// </summary>
	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
	{
		switch (eventType)
		{
		case EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed:
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
			break;
		}
	}

	private void ReserveRemoveTrailEffect(TrailRenderer trailRenderer)
	{
		// Removal waits for trailRenderer.time, the trail's own lifetime, so segments already
		// drawn can play out before it is destroyed.
		weaponEffectManager.trailEffectManager.ReserveAutoDestruct(trailRenderer.time, trailRenderer);
	}
}
