/*
 * Runs a crossbow weapon that fires an animated bolt at a target zombie and, when the bolt
 * arrives, plays hit effects and may chain into a piercing shot at another zombie. Fire makes sure
 * each pooled effect prefab exists and reserves damage on the target. It then builds two effect
 * capsules: one plays the muzzle effect and one moves and turns the bolt, each ending in a trigger
 * event handled by EffectCapsuleEventHandler. On BulletEffectFinished the handler picks a hit
 * effect, calls FirePenetration when penetrations remain and CheckPenetration passes, returns the
 * bolt and schedules hit, tint and damage-number effects. FirePenetration launches a new bolt with
 * a trail whose arrival feeds the same handler, so hops chain until the count runs out or no
 * target qualifies.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponNewCrossbowController : WeaponNewController
{
	public WeaponNewCrossbowController()
	{
	}
	
	/// <summary>
	/// Returning true means Fire plays the crossbow sound on every shot.
	/// </summary>
	protected override bool SoundActive()
	{
		return true;
	}
	/// <summary>
	/// Used as the speed of every move command in Fire and FirePenetration, so it sets how long
	/// each bolt and trail take to reach their target.
	/// </summary>
	public float BulletSpeed()
	{
		return 40f;
	}
	
	/// <summary>
	/// Each prefab name below serves both as the resource path loaded in Fire and as the key used
	/// to request and return pooled instances.
	/// </summary>
	private string FireEffectPrefabName()
	{
		return "WeaponNewMachinegunFireEffect.prefab";
	}
	
	private string BulletEffectPrefabName()
	{
		return "WeaponNewCrossbowBulletEffect.prefab";
	}
	
	private string BulletEffectSpeicalAmmoPrefabName()
	{
		return "WeaponNewCrossbowSpecialBulletEffect.prefab";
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
	
	/// <summary>
	/// Launches the next hop of a piercing shot from where the last bolt landed. It works on a copy
	/// of the attack info because the caller still uses the original after this returns. The
	/// handler builds the current hit's effects from attackInfo.relativeHitPosition and reads
	/// attackInfo.penetration to pick the effect. Changing the original here would move and relabel
	/// the hit that just landed.
	/// </summary>
	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal, TrailRenderer trailRenderer)
	{
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);
		ZombieController nextTarget = null;

		// The loop relies on the list coming back ordered by distance from the bolt, so the first
		// zombie that passes every filter is the nearest one.
		zombieManager.SortByDistanceToObject(bulletTransform.position);
		List<ZombieController> zombieList = zombieManager.ZombieList();
		
		for(int i=0, iMax = zombieList.Count;i<iMax;++i)
		{
			ZombieController eachZombie = zombieList[i];
			
			if(eachZombie == currentTarget)
				continue;
				
			if(!eachZombie.AttackPossible())
				continue;
				
			// Only zombies more than PenetrationMinimumDistance above the bolt in y qualify. For
			// example, with the bolt at y 2 and a minimum of 1, a zombie at y 3 is skipped and one
			// at y 3.5 is kept.
			if(bulletTransform.position.y + PenetrationMinimumDistance() >= eachZombie.zombieTransform.position.y)
				continue;
			
			float bulletDegree = bulletTransform.localRotation.eulerAngles.z;

			float targetDegree = BlVector3Extension.ToVector2(bulletTransform.position).Angle(BlVector3Extension.ToVector2(eachZombie.zombieTransform.position));
			// Mathf.DeltaAngle wraps the difference into -180 to 180 degrees, so a bolt at 350 and
			// a target at 10 differ by 20, not 340, and pass any limit of 20 or more.
			float deltaAngle = Mathf.DeltaAngle(bulletDegree, targetDegree);
			
			if(Mathf.Abs(deltaAngle) > PenetrationMinimumAngleDifference())
				continue;
				
			nextTarget = eachZombie;
			
			break;
		}
		
		// With no qualifying zombie the chain ends here. A trail only exists if an earlier hop
		// created it, and it is left to expire rather than being removed at once.
		if(nextTarget == null)
		{
			if(trailRenderer != null)
			{
				ReserveRemoveTrailEffect(trailRenderer);
			}
			
			return;
		}
		
		// The penetration flag makes the handler pick the piercing hit effect and read the trail
		// from the event data of this hop.
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;
		
		//new bullet
		
		EffectCapsule effectCapsule;
		
		GameObject bulletGameObject = null;
		Transform bulletEffectTransform = null;
			
		// Damage is reserved on the new target when the bolt is launched, not when it lands, as
		// Fire also does.
		nextTarget.DamageReserved_Add(attackInfo.damage);
		
		if(attackInfo.specialAmmo || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
		{
			bulletGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		}
		else
		{
			bulletGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
		
		bulletEffectTransform = bulletGameObject.transform;
		
		bulletGameObject.tag = EffectObjectTag();
		bulletGameObject.SetActive(true);
		
		bulletEffectTransform.position = bulletTransform.position.ToVector2();
		
		if(attackInfo.specialAmmo)
		{
			bulletEffectTransform.localScale = BlVector2Helper.Create(1f, 1f);
		}
		else
		{
			bulletEffectTransform.localScale = BlVector2Helper.Create(1f, 1f);
		}
		
		// The first hop creates a trail. Later hops receive it back through the event data, so one
		// trail follows the whole chain.
		if(trailRenderer == null)
		{
			trailRenderer = weaponEffectManager.trailEffectManager.CreateTrailEffect("PenetrateTrail.mat", 0.3f, 0.1f, 0.1f, "Drone", 3);
		}
		
		// The trail starts at the zombie just hit, and its own move command then carries it to the
		// next target's centre.
		trailRenderer.transform.position = currentTarget.zombieTransform.position;
		
		//bullet trigger
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(new object[]{attackInfo});
		
		EffectCapsuleActionMoveToTransform commandEffectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		
		// A fresh hit offset is picked on the copy before it is passed to the bolt's move and
		// look-at commands, so the next hit does not reuse the previous offset.
		attackInfo.RelocateRelativeHitPosition();
			
		commandEffectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, nextTarget.zombieTransform, attackInfo.relativeHitPosition);
		
		commandEffectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		
		commandEffectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), trailRenderer.transform, nextTarget.zombieTransform, Vector2.zero);

		// The move-command variable now holds the trail's command, so the look-at time is half the
		// trail's travel time, not the bolt's.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(commandEffectCapsuleActionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, nextTarget.zombieTransform, attackInfo.relativeHitPosition, -90f, true);
		
		// The trail is passed as the third element. The handler reads dataArray[2] only when
		// penetration is set or the array has at least three elements.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, new object[]{bulletGameObject, nextTarget, trailRenderer});
	}
	
	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
	{
		// The same random offset, up to 0.3 on each axis, aims the hero and sets where the bolt
		// hits, so both point at the same spot.
		Vector2 randomHitPos = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
				
		heroController.LookAt(target.zombieTransform.position.ToVector2() + randomHitPos);
		
		this.attackSource = attackSource;
		
		BulletUsed();
		
		///assets
		{
			// Each prefab gets one pooled instance, created inactive, the first time it is needed,
			// so the Request calls below always find a pool entry.
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(FireEffectPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
				effectGameObject.SetActive(false);
				
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject, FireEffectPrefabName(), false);
			}
			
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
				effectGameObject.SetActive(false);
				
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject, BulletEffectPrefabName(), false);
			}
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectSpeicalAmmoPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectSpeicalAmmoPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
			
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject,BulletEffectSpeicalAmmoPrefabName(), false);
				effectGameObject.SetActive(false);
			}
			
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
				effectGameObject.SetActive(false);
				
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject, TargetEffectNormalPrefabName(), false);
			}
			
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
				effectGameObject.SetActive(false);
				
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject, TargetEffectCriticalPrefabName(), false);
			}
			
			if(!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName()))
			{
				GameObject effectGameObject = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName()));
				
				effectGameObject.tag = EffectObjectTag();
				effectGameObject.SetActive(false);
				
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(effectGameObject, TargetEffectPenetrationPrefabName(), false);
			}
		}
		
		WeaponNewControllerAttackInfo attackInfo;
		
		EffectCapsule effectCapsule;
		
		GameObject bulletGameObject = null;
		Transform bulletEffectTransform = null;
		
		///fire effect
		{
			GameObject fireEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectPrefabName());
			Transform fireEffectTransform = fireEffectGameObject.transform;
			
			// Attack info is generated from the target's total health and then carries the damage,
			// ammo kind and hit offset through every capsule of this shot.
			attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
			
			attackInfo.relativeHitPosition = randomHitPos;
			
			target.DamageReserved_Add(attackInfo.damage);
			
			if(attackInfo.specialAmmo || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
			{
				bulletGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
			}
			else
			{
				bulletGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
			}
			
			bulletEffectTransform = bulletGameObject.transform;
			
			fireEffectGameObject.tag = EffectObjectTag();
			bulletGameObject.tag = EffectObjectTag();
			
			fireEffectGameObject.SetActive(true);
			bulletGameObject.SetActive(true);
			
			// The muzzle effect and the bolt both start at the weapon position.
			Vector3 weaponPosition = heroController.WeaponPosition();
			
			fireEffectTransform.position = weaponPosition;
			bulletEffectTransform.position = weaponPosition;
			
			if(attackInfo.specialAmmo)
			{
				bulletEffectTransform.localScale = BlVector2Helper.Create(1f, 1f);
			}
			else
			{
				bulletEffectTransform.localScale = BlVector2Helper.Create(1f, 1f);
			}
			
			//fire effect trigger
			effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			effectCapsule.UserData(new object[]{attackInfo});
			
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionScaleTo>(0).Initialize(0.1f, fireEffectTransform, BlVector2Helper.Create(0.4f, 0.4f), BlVector2Helper.Create(0.5f, 0.5f));
			
			// The muzzle effect is turned about z by the negated hero rotation angle.
			fireEffectTransform.rotation = Quaternion.Euler(0f, 0f, -heroController.rotationAngle);
			
			if(SoundActive())
			{	
				BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "crossbow_fire.wav", false);
			}
			
			// Only the muzzle object is passed, and the FireEffectFinished case returns it to the
			// pool.
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, new object[]{fireEffectGameObject});
		}
		
		///bullet trigger
		{
			effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			effectCapsule.UserData(new object[]{attackInfo});
			
			EffectCapsuleActionMoveToTransform commandEffectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
				
			commandEffectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);
			
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(commandEffectCapsuleActionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90f, true);
			
			// No trail is passed on the first hop, so the handler's three-element branch does not
			// run for it.
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, new object[]{bulletGameObject, target});
		}
	}
	
	/// <summary>
	/// Dispatches the trigger events that end each capsule. Each case hands pooled objects back,
	/// and the bolt case may also start a new hop.
	/// </summary>
	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		switch((WeaponNewController.Event)eventIdentifier)
		{
		case WeaponNewController.Event.FireEffectFinished:
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return((GameObject)dataArray[0]);
			break;
		case WeaponNewController.Event.BulletEffectFinished:
			EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			ZombieController eachZombie = (ZombieController)dataArray[1];
			
			WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)sender.UserData()[0];
			
			GameObject bulletGameObject = (GameObject)dataArray[0];
			GameObject targetEffectGameObject;

			// A critical hit takes precedence, so a critical piercing hop shows the critical
			// effect rather than the piercing one.
			if(attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
			{
				targetEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
			}
			else if(attackInfo.penetration)
			{
				targetEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
			}
			else
			{
				targetEffectGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
			}
			
			// Each hop passes on a copy with the count lowered by one. For example, a count of 2
			// allows hop one (count 1), then hop two (count 0), after which 0 > 0 fails and the
			// chain stops. That gives at most two extra hops, each also subject to
			// CheckPenetration and to finding a target.
			if(attackInfo.remainingPenetrationCount > 0 && CheckPenetration(eachZombie.attribute.TotalHealth()))
			{
				TrailRenderer trailRenderer = null;
				
				// The trail is read only on piercing hops, because the first bolt's data array has
				// just two elements.
				if(attackInfo.penetration)
				{
					trailRenderer = (TrailRenderer)dataArray[2];
				}
				FirePenetration(eachZombie, bulletGameObject.transform, attackInfo, trailRenderer);
			}
			else if(dataArray.Length >= 3)
			{
				TrailRenderer trailRenderer = (TrailRenderer)dataArray[2];
			
				if(trailRenderer != null)
				{
					ReserveRemoveTrailEffect((TrailRenderer)dataArray[2]);
				}
			}
			
			// The bolt is returned only after FirePenetration has read its position and rotation
			// to start the next hop.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletGameObject);
			
			//effect trigger
			effectCapsule.UserData(new object[]{attackInfo});
			
			{
				targetEffectGameObject.tag = EffectObjectTag();
				targetEffectGameObject.SetActive(true);
				
				// The Hit event is delivered to the zombie's own handler with this hop's attack
				// info.
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(eachZombie, eachZombie.EffectCapsuleHeroEffectEventHandler, (int)WeaponNewController.Event.Hit, new object[]{attackInfo});
								
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(targetEffectGameObject.transform, eachZombie.zombieTransform, attackInfo.relativeHitPosition);
				
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(0.3f, eachZombie.zombieTransform, eachZombie.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f), BlColorHelper.Create(1f, 1f, 1f, 0.5f));
				
				GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, eachZombie, attackInfo);
				// The target object and zombie are passed so the TargetEffectFinished case can
				// return the effect and reset the zombie's tint.
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.TargetEffectFinished, new object[]{targetEffectGameObject, eachZombie});
			}
			
			break;
		case WeaponNewController.Event.TargetEffectFinished:
			// Returns every object tagged with EffectObjectTag among this capsule's command
			// objects, which includes the hit effect.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
			
			ZombieController zombieController = (ZombieController)dataArray[1];
			
			// The tint is reset only if the zombie is still in the manager's list, since it may
			// have been removed before the effect finished.
			if(TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(zombieController))
			{
				BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f));
			}
			break;
		}
	}
	
	/// <summary>
	/// When a capsule is canceled because an object it uses was destroyed, its tagged pooled
	/// objects are returned here. The trigger event that would have returned them later in that
	/// capsule may not be reached.
	/// </summary>
	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
	{
		if(eventType == EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed)
		{
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
		}
	}
	
	private void ReserveRemoveTrailEffect(TrailRenderer trailRenderer)
	{
		// Destruction waits the trail's own time, which is how long Unity keeps each trail point,
		// before removing it.
		weaponEffectManager.trailEffectManager.ReserveAutoDestruct(trailRenderer.time, trailRenderer);
	}
}
