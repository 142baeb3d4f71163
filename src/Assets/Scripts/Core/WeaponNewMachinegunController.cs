/*
 * Drives a machine-gun weapon's shot visuals and hit handling. Fire and FireNullTarget take pooled
 * fire and bullet effect objects, play the shot sound, and schedule effect capsules whose move and
 * look-at actions carry the bullet to a zombie or a point. When a bullet capsule finishes,
 * EffectCapsuleEventHandler attaches a hit effect to the zombie, tints it and shows a damage
 * number, and may chain a further shot through FirePenetration to another zombie. Pooled objects
 * are tagged with EffectObjectTag so the finish and cancel handlers can return them by tag, and
 * CheckEffectPool runs before any pool request in both fire methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 무기 :  머신건.
/// </summary>
public class WeaponNewMachinegunController : WeaponNewController
{
	/// <summary>
	/// Initializes a new instance of the <see cref="WeaponNewMachinegunController"/> class.
	/// </summary>
	public WeaponNewMachinegunController()
	{
	}

	/// <summary>
	/// Returning true means Fire and FireNullTarget both play the shot sound on every call.
	/// </summary>
	protected override bool SoundActive()
	{
		return true;
	}
	
	/// <summary>
	/// Speed given to every move action here: the main bullet, the penetration bullet and the
	/// penetration trail. The look-at actions run over half of the resulting move play time.
	/// </summary>
	public float BulletSpeed()
	{
		return 30.0f;
	}

	/// <summary>
	/// Plays the same clip that Fire uses in both its auto and tapping branches.
	/// </summary>
	public override void PlayImmediateAttackSound()
	{
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire_notap3.wav", false);
	}
	
	/// <summary>
	/// Each prefab name doubles as the pool key for Request and Return and as the resource path
	/// that CheckEffectPool loads when the pool lacks an entry.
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
		return "WeaponNewMachinegunBulletEffect.prefab";
	}
	
	/// <summary>
	/// Used for special ammo, for tapping shots, and for every shot fired by FireNullTarget.
	/// </summary>
	private string BulletEffectSpeicalAmmoPrefabName()
	{
		return "WeaponNewMachinegunSpecialBulletEffect.prefab";
	}
	
	/// <summary>
	/// The three target effects are chosen in BulletEffectFinished: a critical hit wins over
	/// penetration, and anything else gets the normal effect.
	/// </summary>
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
	
	/// <summary>
	/// Continues a bullet from currentTarget to another zombie. It works on a duplicate of the
	/// attack info, so the capsule that delivered the previous hit keeps its own values. The copy
	/// has one fewer remaining penetration and is flagged as a penetration hit. If no zombie
	/// qualifies, only the trail, if there is one, is scheduled for removal.
	/// </summary>
	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal, TrailRenderer trailRenderer)
	{
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);

		ZombieController target = null;

		// The list is sorted by distance to the bullet's position before it is read. The loop then
		// stops at the first zombie that passes every filter below.
		zombieManager.SortByDistanceToObject(bulletTransform.position);

		List<ZombieController> zombieList = zombieManager.ZombieList();
		int zombieCount = zombieList.Count;
		for(int i=0; i<zombieCount; i++)
		{
			ZombieController zombieController = zombieList[i];

			// The zombie just hit is never chosen again for its own penetration step.
			if(zombieController == currentTarget)
			{
				continue;
			}

			if(zombieController.AttackPossible() == false)
			{
				continue;
			}

			// A candidate must lie strictly above the bullet by more than
			// PenetrationMinimumDistance. For example, with the bullet at y 2.0 and a minimum of
			// 1.0, a zombie at y 3.0 is skipped and one at y 3.1 is kept.
			if(bulletTransform.position.y + PenetrationMinimumDistance() >= zombieController.zombieTransform.position.y)
			{
				continue;
			}

			// Compares the bullet's z rotation with the angle from the bullet to the zombie.
			// DeltaAngle gives the signed shortest difference, so a bullet at 350 and a zombie at
			// 10 differ by 20 degrees, not 340.
			var bulletAngle = bulletTransform.localRotation.eulerAngles.z;
			var angle = bulletTransform.position.ToVector2().Angle(zombieController.zombieTransform.position.ToVector2());
			var angleDifference = Mathf.DeltaAngle(bulletAngle, angle);
			if(Mathf.Abs(angleDifference) > PenetrationMinimumAngleDifference())
			{
				continue;
			}

			target = zombieController;
			break;
		}

		// No eligible zombie ends the chain. A trail already flying fades out, and no new bullet
		// or capsule is made.
		if(target == null)
		{
			if(trailRenderer != null)
			{
				ReserveRemoveTrailEffect(trailRenderer);
			}

			return;
		}

		// The penetration flag makes the next hit use the piercing effect unless it is critical.
		// It also makes BulletEffectFinished read the trail from dataArray[2].
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;

		GameObject bulletEffectGameObject = null;
		Transform bulletEffectTransform = null;

		// Damage is reserved on the new target as soon as the bullet is launched, the same as in
		// Fire.
		target.DamageReserved_Add(attackInfo.damage);
			
		// bullet effect
		if(attackInfo.specialAmmo || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			bulletEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());	
		}
		else
		{
			bulletEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
			
		bulletEffectTransform = bulletEffectGameObject.transform;
		bulletEffectGameObject.tag = EffectObjectTag();
		bulletEffectGameObject.SetActive(true);
		// Going through ToVector2 drops z, so the new bullet starts at the old bullet's x and y
		// with z 0.
		bulletEffectTransform.position = (Vector3)bulletTransform.position.ToVector2();
			
		// A trail is created only on the first penetration. Later penetrations get the existing
		// trail back through dataArray[2] and reuse it.
		if(trailRenderer == null)
		{
			trailRenderer = weaponEffectManager.trailEffectManager.CreateTrailEffect("PenetrateTrail.mat", 0.3f, 0.1f, 0.1f, "Drone", 3);
		}
			
		// The trail starts at the zombie just hit and follows the new bullet toward the next one.
		trailRenderer.transform.position = currentTarget.zombieTransform.position;
			
		// The capsule carries the duplicated attack info, which BulletEffectFinished reads back
		// from sender.UserData()[0].
		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(new object[]{attackInfo});
		
		EffectCapsuleActionMoveToTransform effectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		// Draws a fresh hit offset, which is then used relative to the new target.
		attackInfo.RelocateRelativeHitPosition();
		effectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);
		
		// The same variable now holds the trail's move action, whose offset is zero. The look-at
		// below takes its play time from this trail move, not from the bullet move.
		effectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		effectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), trailRenderer.transform, target.zombieTransform, Vector2.zero);
			
		EffectCapsuleAction effectCapsuleWork = null;	
		
		effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0);
		(effectCapsuleWork as EffectCapsuleActionLookAtTransformAxisZ).Initialize(effectCapsuleActionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90.0f, true);

		// The data array puts the bullet object at [0], the target at [1] and the trail at [2],
		// the layout that BulletEffectFinished reads.
		effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1);
		(effectCapsuleWork as EffectCapsuleActionTriggerEvent).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffectGameObject, target, trailRenderer);
	}
	
	/// <summary>
	/// Draws a hit offset within ±0.3 on both axes and turns the hero toward that point on the
	/// target. It then builds two capsules: a fire flash that waits 0.2 seconds before returning to
	/// the pool, and a bullet that flies to the target and raises BulletEffectFinished.
	/// </summary>
	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
    {
		Vector2 hitPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
		
		heroController.LookAt(target.zombieTransform.position.ToVector2() + hitPosition);
		
		this.attackSource = attackSource;
		
		this.BulletUsed();
        this.GenerateEmptyCartridge();
		// Makes sure each prefab has a pool entry before the Request calls below.
		CheckEffectPool();
		
        WeaponNewControllerAttackInfo attackInfo;
		EffectCapsule effectCapsule;
		
		GameObject fireEffectGameObject = null;
		Transform fireEffectTransform = null;
		GameObject bulletEffectGameObject = null;
		Transform bulletEffectTransform = null;
		
		// The target's total health is passed in. The result supplies the damage, damage type,
		// special-ammo flag and remaining penetration count used from here on.
		attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
		attackInfo.relativeHitPosition = hitPosition;
		
		target.DamageReserved_Add(attackInfo.damage);
			
		// bullet effect
		if(attackInfo.specialAmmo || attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			bulletEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());	
		}
		else
		{
			bulletEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
			
		bulletEffectTransform = bulletEffectGameObject.transform;
		
		// fire effect
		if(attackSource == WeaponNewControllerAttackInfo.Source.Auto)
		{
			fireEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectAutoPrefabName());
		}
		else if(attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			fireEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectTappingPrefabName());
		}		
			
		fireEffectTransform = fireEffectGameObject.transform;
		
		fireEffectGameObject.tag = EffectObjectTag();
		bulletEffectGameObject.tag = EffectObjectTag();

		fireEffectGameObject.SetActive(true);
		
		// reset the particle system to prevent prevent residual particle effect
		ParticleSystem particleSystem = fireEffectGameObject.GetComponentInChildren<ParticleSystem>();
		particleSystem.Stop();
		particleSystem.time = 0;
		particleSystem.Play();
		
		bulletEffectGameObject.SetActive(true);
		
		Vector3 fireLocalPosition = heroController.WeaponPosition();

		// add z
		fireEffectTransform.position = fireLocalPosition;
		// The flash is flattened to z 0, while the bullet effect keeps the z of WeaponPosition.
		fireEffectTransform.position = BlVector3Helper.Create(fireEffectTransform.position.x, fireEffectTransform.position.y, 0);
		
		bulletEffectTransform.position = fireLocalPosition;
			
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(new object[]{attackInfo});
			
		// Holds the flash object for 0.2 seconds before the index-1 trigger returns it.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(0.2f, fireEffectGameObject);
		
		// The flash is rotated by the negated hero angle, so it matches the hero's aim.
		fireEffectTransform.rotation = Quaternion.Euler(0, 0, -heroController.rotationAngle);
			
		if(SoundActive())
		{
		    // Both branches play the same clip.
		    if(attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Auto)
			{
		        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire_notap3.wav", false);
			}
		    else
			{
		        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire_notap3.wav", false);
			}
		}
		
		// FireEffectFinished only returns dataArray[0], the flash object, to the pool.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, fireEffectGameObject);
		
		// move bullet
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(new object[]{attackInfo});
		
		EffectCapsuleAction moveCommand = null;			
		moveCommand = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		(moveCommand as EffectCapsuleActionMoveToTransform).Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);
		
		EffectCapsuleAction effectCapsuleWork = null;
		
		effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0);
		(effectCapsuleWork as EffectCapsuleActionLookAtTransformAxisZ).Initialize(moveCommand.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90.0f, true);
		
		// This data array has no trail entry, so it has length 2. BulletEffectFinished reads [2]
		// only when the attack info is a penetration hit or the array has at least three entries.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffectGameObject, target);
	}

	/// <summary>
	/// Shoots at a point with no zombie. There is no attack info, no damage reservation and no
	/// UserData, and it always uses the tapping flash and the special bullet. The hero turns toward
	/// Vector2.up plus the offset, not toward targetPosition.
	/// </summary>
	public override void FireNullTarget(Vector2 targetPosition)
	{
		var hitPosition = GetRandomHitPosition(0.1f, 0.6f, 0.0f, 0.0f);

		heroController.LookAt(Vector2.up + hitPosition);

		this.BulletUsed();
		this.GenerateEmptyCartridge();
		CheckEffectPool();

		EffectCapsule effectCapsule;

		GameObject fireEffectGameObject = null;
		Transform fireEffectTransform = null;
		GameObject bulletEffectGameObject = null;
		Transform bulletEffectTransform = null;

		// bullet effect
		bulletEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());

		bulletEffectTransform = bulletEffectGameObject.transform;

		// fire effect
		fireEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectTappingPrefabName());

		fireEffectTransform = fireEffectGameObject.transform;

		fireEffectGameObject.tag = EffectObjectTag();
		bulletEffectGameObject.tag = EffectObjectTag();

		fireEffectGameObject.SetActive(true);

		// reset the particle system to prevent prevent residual particle effect
		ParticleSystem particleSystem = fireEffectGameObject.GetComponentInChildren<ParticleSystem>();
		particleSystem.Stop();
		particleSystem.time = 0;
		particleSystem.Play();

		bulletEffectGameObject.SetActive(true);

		Vector3 fireLocalPosition = heroController.WeaponPosition();

		// add z
		fireEffectTransform.position = fireLocalPosition;
		fireEffectTransform.position = BlVector3Helper.Create(fireEffectTransform.position.x, fireEffectTransform.position.y, 0);

		bulletEffectTransform.position = fireLocalPosition;

		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);

		effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(0.2f, fireEffectGameObject);

		fireEffectTransform.rotation = Quaternion.Euler(0, 0, -heroController.rotationAngle);

		if (SoundActive())
		{
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire_notap3.wav", false);
		}

		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, fireEffectGameObject);

		// move bullet
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);

		EffectCapsuleAction moveCommand = null;
		// The bullet moves to a fixed position instead of following a transform, with the random
		// offset applied.
		moveCommand = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToPosition>(0);
		(moveCommand as EffectCapsuleActionMoveToPosition).Initialize(BulletSpeed(), bulletEffectTransform, targetPosition, hitPosition);

		EffectCapsuleAction effectCapsuleWork = null;

		effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtPositionAxisZ>(0);
		(effectCapsuleWork as EffectCapsuleActionLookAtPositionAxisZ)
			.Initialize(moveCommand.CommandPlayTime() * 0.5f, bulletEffectTransform, targetPosition, hitPosition, -90.0f, true);

		// This raises FireEffectFinished rather than BulletEffectFinished, so on arrival the
		// bullet is only returned to the pool, with no hit effect or penetration.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1)
			.Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, bulletEffectGameObject);
	}
	
	/// <summary>
	/// Handles the three events this controller schedules. Fire flashes and bullets that hit
	/// nothing are returned to the pool. A bullet that reaches a zombie becomes a hit effect and
	/// may chain a penetration. A finished hit effect returns its objects and clears the zombie's
	/// tint.
	/// </summary>
	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		switch((Event)eventIdentifier)
		{
		case Event.FireEffectFinished:
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return((GameObject)dataArray[0]);
			
			break;
		case Event.BulletEffectFinished:
			// Reads the attack info stored on the bullet capsule by Fire or FirePenetration,
			// including the penetration count left.
			WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)(sender.UserData()[0]);
			ZombieController target = (ZombieController)dataArray[1];
			GameObject bulletEffectGameObject = (GameObject)dataArray[0];
			
			GameObject effectGameObject;
			
			// Critical takes priority, so a critical penetration hit still shows the critical
			// effect.
			if(attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
			{
				effectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
			}
			else if(attackInfo.penetration)
			{
				effectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
			}
			else
			{
				effectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
			}
			
			// Chains only while penetrations remain and CheckPenetration accepts the target's
			// total health. A bullet from Fire carries no trail, so FirePenetration creates one. A
			// penetration bullet hands its trail on.
			if(attackInfo.remainingPenetrationCount > 0 && CheckPenetration(target.attribute.TotalHealth()))
			{
				TrailRenderer trailRenderer = null;
				
				if(attackInfo.penetration)
				{
					trailRenderer = (TrailRenderer)dataArray[2];
				}

				FirePenetration(target, bulletEffectGameObject.transform, attackInfo, trailRenderer);
			}
			else
			{
				// When the chain stops here, any trail fades out instead of being left in the
				// scene.
				if(dataArray.Length >= 3)
				{
					TrailRenderer trailRenderer = (TrailRenderer)dataArray[2];
					
					if(trailRenderer != null)
					{
						ReserveRemoveTrailEffect((TrailRenderer)dataArray[2]);
					}
				}
			}
			
			// The bullet is returned only after FirePenetration has read its position and
			// rotation, which happens synchronously above.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffectGameObject);

			// The hit capsule carries the same attack info so the zombie's Hit event and the
			// damage number see this hit's values.
			EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			effectCapsule.UserData(new object[]{attackInfo});
			
			effectGameObject.tag = EffectObjectTag();
			effectGameObject.SetActive(true);
			
			EffectCapsuleAction effectCapsuleWork = null;
			
			effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0);
			(effectCapsuleWork as EffectCapsuleActionTriggerEvent).Initialize(target, target.EffectCapsuleHeroEffectEventHandler, (int)WeaponNewController.Event.Hit, attackInfo);
			
			// Keeps the hit effect at the relative hit position on the zombie as it moves.
			effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0);
			(effectCapsuleWork as EffectCapsuleActionAttachToTransform).Initialize(effectGameObject.transform, target.zombieTransform, attackInfo.relativeHitPosition);
			
			// Blends the zombie's sprite over 0.3 seconds from a white tint at alpha 0 to alpha
			// 0.5.
			effectCapsuleWork = effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0);
			(effectCapsuleWork as EffectCapsuleActionBlendColor).Initialize(0.3f, target.zombieTransform, target.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0), BlColorHelper.Create(1, 1, 1, 0.5f));

			GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, target, attackInfo);

			// Passes the hit effect and the zombie, and TargetEffectFinished reads the zombie from
			// dataArray[1].
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.TargetEffectFinished, effectGameObject, target);
			
			break;
		case Event.TargetEffectFinished:
			// Returns every related object carrying the effect tag, which includes the hit effect
			// tagged above.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
			
			ZombieController targetZombieController = (ZombieController)dataArray[1];
			
			// The tint is cleared only if the zombie is still in the manager's list, so zombies
			// that have left the list are not touched.
			if(TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(targetZombieController))
			{
				targetZombieController.spriteRenderer.SetBlendingColor(BlColorHelper.Create(1, 1, 1, 0));
			}
			
			break;
		}
	}

	/// <summary>
	/// When a command is canceled because one of its objects was destroyed, every tagged object of
	/// that capsule goes back to the pool, so it is not left active.
	/// </summary>
	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
	{
		if(eventType == EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed)
		{
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
		}
	}
	
	/// <summary>
	/// Destruction is delayed by the trail's own time, letting the trail finish fading first.
	/// </summary>
	private void ReserveRemoveTrailEffect(TrailRenderer trailRenderer)
	{
		weaponEffectManager.trailEffectManager.ReserveAutoDestruct(trailRenderer.time, trailRenderer);
	}
	
	/// <summary>
	/// For each of the seven prefab names, loads and instantiates one inactive, tagged copy and
	/// adds it to the pool when no entry exists under that name. It does nothing once an entry
	/// exists.
	/// </summary>
	private void CheckEffectPool()
	{
		// fire effect auto
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectAutoPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(FireEffectAutoPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, FireEffectAutoPrefabName(), false);
		}
		
		// fire effect tapping
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectTappingPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(FireEffectTappingPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, FireEffectTappingPrefabName(), false);
		}
		
		// bullet efeect
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, BulletEffectPrefabName(), false);
		}
		
		// bullet effect special
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectSpeicalAmmoPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectSpeicalAmmoPrefabName()));
			gameObject.tag = EffectObjectTag();
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, BulletEffectSpeicalAmmoPrefabName(), false);
			gameObject.SetActive(false);
		}
		
		// target effect normal
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, TargetEffectNormalPrefabName(), false);
		}
		
		// target effect critical
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, TargetEffectCriticalPrefabName(), false);
		}
		
		// target effect penetration
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName()) == false)
		{
			GameObject gameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName()));
			gameObject.tag = EffectObjectTag();
			gameObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, TargetEffectPenetrationPrefabName(), false);
		}
	}
}
