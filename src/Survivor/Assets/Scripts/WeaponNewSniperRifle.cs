/*
 * Implements a sniper rifle with chained penetration shots, driven by effect capsules that call
 * back into this class. Fire makes sure every effect prefab is pooled, reserves damage on the
 * target, and starts two capsules: a muzzle flash and a bullet that flies to the target. When the
 * bullet capsule finishes, EffectCapsuleEventHandler starts a hit capsule that tells the zombie it
 * was hit. It may also call FirePenetration, which sends a fresh bullet and a trail on to another
 * zombie, and that bullet comes back to the same handler. Pooled objects are found again for
 * return by the prefab names used as pool keys and by EffectObjectTag.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponNewSniperRifle : WeaponNewController
{
	protected override bool SoundActive()
	{
		return true;
	}

	/// <summary>
	/// Shared by the bullet and trail moves in Fire and FirePenetration; each move's travel time
	/// comes from CommandPlayTime, which the look-at step halves.
	/// </summary>
	public float BulletSpeed()
	{
		return 40f;
	}

	/// <summary>
	/// These prefab names are used both as resource names when loading and as pool keys when
	/// requesting, so each pair must match.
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
		return "WeaponNewSniperRifleBulletEffect.prefab";
	}

	/// <summary>
	/// Requested instead of the plain bullet effect when the shot uses special ammo or comes from
	/// tapping, both in Fire and in FirePenetration.
	/// </summary>
	private string BulletEffectSpeicalAmmoPrefabName()
	{
		return "WeaponNewSniperRifleSpecialBulletEffect.prefab";
	}

	/// <summary>
	/// The hit handler picks at most one of these three hit effects per impact, with critical
	/// taking priority over penetration and penetration over normal.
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
	/// Called from the hit handler after a bullet lands on currentTarget. It chooses the next
	/// zombie and launches another bullet and trail toward it; if none qualifies, it only releases
	/// the trail.
	/// </summary>
	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal, TrailRenderer trailRenderer)
	{
		// 주변 적 객체 중 가장 가까운 적에게 관통
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);
		ZombieController nextTarget = null;
		// Sorts the manager's list in place by distance to the bullet, so the first zombie that
		// passes the filters below is the nearest one.
		zombieManager.SortByDistanceToObject(bulletTransform.position);
		List<ZombieController> zombieList = zombieManager.ZombieList();
		int zombieCount = zombieList.Count;
		for(int zombieIndex = 0; zombieIndex < zombieCount; ++zombieIndex)
		{
			ZombieController zombie = zombieList[zombieIndex];
			// Skips the zombie that was just hit, which would otherwise be the nearest.
			if(zombie == currentTarget)
				continue;
			if(zombie.AttackPossible() == false)
				continue;
			// The next target must be higher on y than the bullet by more than
			// PenetrationMinimumDistance; with bullet y 2 and a distance of 1, a zombie at y 3 is
			// skipped and one at y 3.5 can be chosen.
			if(bulletTransform.position.y + PenetrationMinimumDistance() >= zombie.zombieTransform.position.y)
				continue;

			float currentAngle = bulletTransform.localRotation.eulerAngles.z;
			float nextAngle = bulletTransform.position.ToVector2().Angle(zombie.zombieTransform.position.ToVector2());
			// DeltaAngle wraps the difference into -180..180 degrees, so a current angle of 350
			// and a next angle of 10 give 20, not -340.
			float detlaAngle = Mathf.DeltaAngle(currentAngle, nextAngle);
			if(Mathf.Abs(detlaAngle) > PenetrationMinimumAngleDifference())
				continue;

			nextTarget = zombie;
			break;
		}
		// No zombie passed the filters, so the chain ends here and any trail from earlier hops is
		// scheduled for removal.
		if(nextTarget == null)
		{
			if(trailRenderer != null)
				ReserveRemoveTrailEffect(trailRenderer);
			return;
		}

		// The handler chains again only while penetration is true and this count is above zero; a
		// count of 2 at the first hop drops to 1, then to 0 on the second hop, and the third
		// impact stops.
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;
		// 이펙트 만들기
		EffectCapsule effectCapsule = null;
		GameObject bulletEffectObject = null;
		Transform bulletEffectTransform = null;
		// 다음 타겟에 데미지를 미리 합산
		nextTarget.DamageReserved_Add(attackInfo.damage);
		if(attackInfo.specialAmmo == true || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
			bulletEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		else
			bulletEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		bulletEffectTransform = bulletEffectObject.transform;

		bulletEffectObject.tag = EffectObjectTag();
		bulletEffectObject.SetActive(true);
		// Going through ToVector2 puts the bullet effect at z 0.
		bulletEffectTransform.position = bulletTransform.position.ToVector2();
		// Only the first hop arrives with a null trail, because the handler passes none for a
		// non-penetrating hit; later hops reuse the trail they were given.
		if(trailRenderer == null)
		{
			trailRenderer = weaponEffectManager.trailEffectManager.CreateTrailEffect("PenetrateTrail.mat", 0.3f, 0.1f, 0.1f, "Drone", 3);
		}
		trailRenderer.transform.position = currentTarget.zombieTransform.position;
		
		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(this.EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);
		// 총알 이펙트 옮기기
		EffectCapsuleActionMoveToTransform actionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		// A new hit offset is picked before it is used as the landing point on the next target.
		attackInfo.RelocateRelativeHitPosition();
		actionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, nextTarget.zombieTransform, attackInfo.relativeHitPosition);
		
		// 트레일 이펙트 옮기기
		actionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
		// The trail moves at the same speed toward the target's centre with no offset, in the same
		// step 0 as the bullet move.
		actionMoveToTransform.Initialize(BulletSpeed(), trailRenderer.transform, nextTarget.zombieTransform, Vector2.zero);

		// actionMoveToTransform now holds the trail move, so the turn time is half of the trail's
		// travel time.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(actionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, nextTarget.zombieTransform, attackInfo.relativeHitPosition, -90, true);

		// Runs in step 1 after the moves. The third array element carries the trail so the handler
		// can either pass it to the next hop or release it.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, this.EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, new object[3]{bulletEffectObject, nextTarget, trailRenderer});
	}

	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
	{
		// Offsets of up to 0.3 on each axis, used both to aim the hero and, below, as the bullet's
		// landing point on the target.
		Vector2 randomPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
		heroController.LookAt(target.zombieTransform.position.ToVector2() + randomPosition);

		this.attackSource = attackSource;
		
		BulletUsed();
		GenerateEmptyCartridge();

		// Each prefab is loaded once, tagged, made inactive and added to the pool under its own
		// name. All seven are registered here so that every Request in this class, including those
		// in the hit handler and FirePenetration, finds its key.
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectAutoPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(FireEffectAutoPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FireEffectAutoPrefabName());
		}

		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectTappingPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(FireEffectTappingPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FireEffectTappingPrefabName());
		}
		
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, BulletEffectPrefabName());
		}

		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectSpeicalAmmoPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectSpeicalAmmoPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, BulletEffectSpeicalAmmoPrefabName());
			prefab.SetActive(false);
		}
		
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectNormalPrefabName());
		}

		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectCriticalPrefabName());
		}
		
		if(BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName()) == false)
		{
			GameObject prefab = Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName())) as GameObject;
			prefab.tag = EffectObjectTag();
			prefab.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectPenetrationPrefabName());
		}
		
		// Damage is computed from the target's total health.
		WeaponNewControllerAttackInfo attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
		attackInfo.relativeHitPosition = randomPosition;
		target.DamageReserved_Add(attackInfo.damage);

		EffectCapsule effectCapsule = null;
		GameObject fireEffectObject = null;
		Transform fireEffectTransform = null;
		GameObject bulletEffectObject = null;
		Transform bulletEffectTransform = null;
		
		// 발사 이펙트 발사!
		{
			// Same special-ammo or tapping rule as in FirePenetration.
			if(attackInfo.specialAmmo == true || attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
				bulletEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
			else
				bulletEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
			bulletEffectTransform = bulletEffectObject.transform;
			if(attackSource == WeaponNewControllerAttackInfo.Source.Auto)
				fireEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectAutoPrefabName());
			else if(attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
				fireEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectTappingPrefabName());
			fireEffectTransform = fireEffectObject.transform;

			fireEffectObject.tag = EffectObjectTag();
			bulletEffectObject.tag = EffectObjectTag();

			// 파티클 초기화
			fireEffectObject.SetActive(true);
			// A pooled flash may still hold its last particle state, so the system is stopped,
			// rewound to 0 and played again.
			ParticleSystem particleSystem = fireEffectObject.GetComponentInChildren<ParticleSystem>();
			particleSystem.Stop();
			particleSystem.time = 0f;
			particleSystem.Play();
			bulletEffectObject.SetActive(true);
			
			// Hero의 weapon 위치
			Vector3 heroWeaponPosition = heroController.WeaponPosition();
			fireEffectTransform.position = heroWeaponPosition;
			// The flash is flattened to z 0, while the bullet below keeps the weapon's z.
			fireEffectTransform.position = BlVector3Helper.Create(fireEffectTransform.position.x, fireEffectTransform.position.y, 0f);
			bulletEffectTransform.position = heroWeaponPosition;
			
			effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(this.EffectCapsuleSystemEventHandler);
			effectCapsule.UserData(attackInfo);
			// 최초 10 프레임 대기
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(0.2f, fireEffectObject);
			// 이팩트를 무기가 가르키는 방향으로 설정한다.
			fireEffectTransform.rotation = Quaternion.Euler(0f, 0f, -heroController.rotationAngle);
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "sniperrifle_fire.wav", false);
			// After the wait in step 0, step 1 sends FireEffectFinished so the flash goes back to
			// the pool.
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, this.EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, new object[1]{fireEffectObject});
			
			// 탄알 이펙트를 이펙트 생성으로 처리!
			// 타겟을 쐈을때 처리.
			effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(this.EffectCapsuleSystemEventHandler);
			effectCapsule.UserData(attackInfo);
			EffectCapsuleActionMoveToTransform actionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(0);
			actionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(actionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90, true);
			// Only two data elements with no trail here, which is why the hit handler checks the
			// array length before reading a trail.
			effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, this.EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, new object[2]{bulletEffectObject, target});
		}
	}

	/// <summary>
	/// Handles the events this class schedules: it returns the flash to the pool, turns a bullet
	/// impact into a hit capsule and a possible penetration, and cleans up after the hit effect.
	/// </summary>
	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		// 이펙트 새로만든 다음에 착탄에 성공하면 상대한테 캡슐 다시 보냄.
		switch((Event)eventIdentifier)
		{
		case Event.FireEffectFinished:
			{
				GameObject fireEffectObject = (GameObject)dataArray[0];
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(fireEffectObject);
			}
			break;
			
		case Event.BulletEffectFinished:
			{
				GameObject bulletEffectObject = (GameObject)dataArray[0];
				ZombieController zombieController = (ZombieController)dataArray[1];

				EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(this.EffectCapsuleSystemEventHandler);
				// The attack info comes from the finished bullet capsule's user data, set in Fire
				// or FirePenetration.
				WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)sender.UserData()[0];
				TrailRenderer penetrateTrail = null;
							
				GameObject targetEffectObject = null;
				if(attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
				{
					targetEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
				}
				else if(attackInfo.penetration == true)
				{
					targetEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
				}
				else
				{
					targetEffectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
				}
				
				// A bullet that already penetrated keeps going while its count lasts. A first hit
				// asks CheckPenetration using the target's total health.
				if((attackInfo.penetration == true && attackInfo.remainingPenetrationCount > 0) || (attackInfo.penetration == false && CheckPenetration(zombieController.attribute.TotalHealth()) == true))
				{
					if(attackInfo.penetration == true)
						penetrateTrail = (TrailRenderer)dataArray[2];
					// This must run before the bullet effect is returned below, because
					// FirePenetration reads its position as the starting point for the next
					// bullet.
					FirePenetration(zombieController, bulletEffectObject.transform, attackInfo, penetrateTrail);
				}
				else
				{
					// When the chain stops, a trail is present only if this bullet came from a
					// penetration hop.
					if(dataArray.Length >= 3)
					{
						TrailRenderer trailRenderer = (TrailRenderer)dataArray[2];
						if(trailRenderer != null)
							ReserveRemoveTrailEffect((TrailRenderer)dataArray[2]);
					}
				}
				
				// 총알 이펙트는 여기서 지운다.
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffectObject);
				
				effectCapsule.UserData(attackInfo);

				targetEffectObject.tag = EffectObjectTag();
				targetEffectObject.SetActive(true);
				// All step 0: tell the zombie it was hit, pin the hit effect at the hit offset,
				// blend the sprite colour's alpha from 0 to 0.5 over 0.3 seconds, and show the
				// damage number. Step 1 then sends TargetEffectFinished.
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombieController, zombieController.EffectCapsuleHeroEffectEventHandler, (int)WeaponNewController.Event.Hit, new object[1]{attackInfo});
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(targetEffectObject.transform, zombieController.zombieTransform, attackInfo.relativeHitPosition);
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(0.3f, zombieController.zombieTransform, zombieController.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f), BlColorHelper.Create(1f, 1f, 1f, 0.5f));
				GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, zombieController, attackInfo);
				
				effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, this.EffectCapsuleEventHandler, (int)WeaponNewController.Event.TargetEffectFinished, new object[2]{targetEffectObject, zombieController});
			}
			break;
			
		// Cleanup after the hit capsule: tagged objects go back to the pool and the zombie's
		// colour blend is cleared.
		case Event.TargetEffectFinished:
			{
				// 1. 원격으로 오브젝트 지움
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
				ZombieController zombieController = (ZombieController)dataArray[1];
				// 2. Sprite renderer 캐시 정보 초기화.
				if(TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(zombieController) == true)
				{
					// Only zombies still listed by the manager are reset, so a zombie that has
					// left the list is not touched.
					BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1f, 1f, 1f, 0f));
				}
				
			}
			break;
		}
	}
	
	/// <summary>
	/// When a capsule is cancelled because one of its related objects was destroyed, its tagged
	/// effect objects are returned so they are not lost from the pool.
	/// </summary>
	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
	{
		if(eventType == EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed)
		{
			// 커맨드가 실행중에 취소된 경우. RelatedObject 에 이벤트인 경우.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
		}
	}

	private void ReserveRemoveTrailEffect(TrailRenderer trailRenderer)
	{
		// The delay equals the trail's own time, so the trail has time to fade out before it is
		// destroyed.
		weaponEffectManager.trailEffectManager.ReserveAutoDestruct(trailRenderer.time, trailRenderer);
	}
}
