/*
 * A hero skill that damages every attackable zombie in one pass when it starts, then spends a
 * fixed play time dropping random explosion effects over the screen. OnSkillInitialize builds one
 * shared attack package and, for each zombie that can be attacked, a chain of effect-capsule
 * commands for the hit, the visuals and the damage number. OnSkillUpdate spawns up to five
 * explosions at short intervals. When the play time runs out, it switches the skill to cooldown
 * and destroys them. The explosion list is shared with the pause and resume overrides, which
 * freeze and replay its particles.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillTypeAttackAllTargetsInScreen : HeroSkill {

	float	remainingSkillPlayTime;
	/// <summary>
	/// Copied into remainingSkillPlayTime on each activation, so every activation lasts about two
	/// seconds.
	/// </summary>
	float	skillPlayTime = 2.0f;
	/// <summary>
	/// Holds the explosions spawned in OnSkillUpdate until the play time ends, so they can be
	/// paused, resumed and destroyed together.
	/// </summary>
	List< GameObject >	skillEffectObjectList = new List< GameObject >();

	/// <summary>
	/// OnSkillInitialize overwrites this with 0.0, so the 0.1 here only applies if updates run
	/// before any initialize.
	/// </summary>
	float	remainingNextBombWaitingTime = 0.1f;
	int		remainingNextBombCount = 5;
	

	protected override bool ShowRemainingSkillTime()
	{
		// 따로 시간을 표시할 필요 없음 
		return false;
	}


	protected override float RemainingSkillTime()
	{
		// 항상 0 
		return 0.0f;
	}


	string TargetEffectNormalPrefabName()
	{
		return "Damage_general.prefab";
	}


	protected virtual string EffectObjectTag()
	{
		return "HeroWeaponEffect";
	}


    protected override Type SkillType()
    {
        return Type.AttackAllTargetsInScreen;
    }


    protected override void OnSkillInitialize()
    {
        remainingSkillPlayTime = skillPlayTime;
        // Resetting both counters lets every activation spawn five explosions, and a zero wait
        // makes the first one appear on the first update.
        remainingNextBombCount = 5;
        remainingNextBombWaitingTime = 0.0f;

		BlSingleton< TZSoundManager >.Instance.Play( BlAudioSource.Type.Effect, 2, "skill_hero_jason.wav" );

		// 걍 flag 비슷하게 사용한다.
		if ( !BlSingleton< BlGameObjectMemoryPoolManager >.Instance.Exists( TargetEffectNormalPrefabName() ) )
		{
			// The prefab is loaded and registered inactive only the first time, so the Request
			// calls below can draw copies from the pool.
			GameObject prefab = ( GameObject ) GameObject.Instantiate( BlResourcesLoader.Instance.Load( TargetEffectNormalPrefabName() ) );
			prefab.SetActive( false );
			BlSingleton< BlGameObjectMemoryPoolManager >.Instance.Add( prefab, TargetEffectNormalPrefabName() );
		}

		ZombieManager zombieManager = TZSceneHelper.Scene().ZombieManager_Get();

		// For example, a record value of 3 with a normal weapon damage of 40 gives 120 damage to
		// each zombie hit.
		double vulgarFractionForDamage = record.value * heroController.weaponNew.GetDamageNormal();
		double damage = vulgarFractionForDamage;
		// A single attackInfo is shared by every capsule, so all zombies receive the same damage
		// and knockback.
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Generate();
		GameObject effectPrefab = null;
		attackInfo.damage			= damage;
		attackInfo.knockbackPower	= 2.5f;


		List< ZombieController > zombieControllerList = zombieManager.ZombieList();
		for ( int n = zombieControllerList.Count, i = 0; i < n; ++i )
		{
			ZombieController zombie = zombieControllerList[ i ];
			if ( zombie.AttackPossible() )
			{
				// The cast requires the hero's weapon to be a WeaponNewMachinegunController, and
				// it throws InvalidCastException otherwise.
				EffectCapsule effectCapsule	= EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate( ( ( WeaponNewMachinegunController ) heroController.weaponNew ).EffectCapsuleSystemEventHandler );
				effectCapsule.UserData( attackInfo );

				effectPrefab = BlSingleton< BlGameObjectMemoryPoolManager >.Instance.Request( TargetEffectNormalPrefabName() );
				effectPrefab.tag = EffectObjectTag();
				effectPrefab.SetActive( true );

				// These commands at index 0 fire the zombie's hit handler, attach the pooled
				// effect at the hit position and tint the sprite. The command at index 1 hands the
				// effect and the zombie to the weapon's handler.
				effectCapsule.CommandGenerator_Add< EffectCapsuleActionTriggerEvent >(0).Initialize( zombie,
																									zombie.EffectCapsuleHeroEffectEventHandler,
                                                                                                    3,
                                                                                                    attackInfo
																									);

				effectCapsule.CommandGenerator_Add< EffectCapsuleActionAttachToTransform >( 0 ).Initialize( effectPrefab.transform, zombie.zombieTransform, attackInfo.relativeHitPosition );
				// The tint blends from fully transparent white to half-opaque white over 1.0.
				effectCapsule.CommandGenerator_Add< EffectCapsuleActionBlendColor >( 0 ).Initialize( 1.0f,
                                                                                                      zombie.zombieTransform,
                                                                                                      zombie.GetComponentInChildren< SpriteRenderer >(),
                                                                                                      BlColorHelper.Create( 1.0f, 1.0f, 1.0f, 0.0f ),
                                                                                                      BlColorHelper.Create( 1.0f, 1.0f, 1.0f, 0.5f )
                                                                                                    );

				heroController.weaponNew.GenerateDamageNumberEffect( effectCapsule, 0, 1.0f, zombie, attackInfo );
				effectCapsule.CommandGenerator_Add< EffectCapsuleActionTriggerEvent >(1).Initialize( heroController.weaponNew, heroController.weaponNew.EffectCapsuleEventHandler, 2, effectPrefab, zombie );
			}
		}
    }


    protected override void OnSkillUpdate()
    {
		remainingNextBombWaitingTime -= Time.deltaTime;
		// Both checks are needed, because the wait keeps going negative after the fifth explosion
		// and the count stops further spawns.
		if ( remainingNextBombWaitingTime < 0.0f && remainingNextBombCount > 0 )
		{
			Vector3 bombPosition = Vector3.zero;
			BlRect2D rect = BlDeviceInfo.ScreenRectScreenCoordinate();
			// X is kept within the middle 80% of the screen width. Y runs from 40% above the
			// bottom to 30% below the top, so on a height of 1000 starting at 0 it falls between
			// 400 and 700.
			bombPosition.x = UnityEngine.Random.Range( rect.Left() + rect.size.x * 0.1f,   rect.Right()  - rect.size.x * 0.1f );
			bombPosition.y = UnityEngine.Random.Range( rect.Bottom() + rect.size.y * 0.4f, rect.Top()    - rect.size.y * 0.3f );
			skillEffectObjectList.Add( ( GameObject ) GameObject.Instantiate( BlResourcesLoader.Instance.Load( "BoomEffect.prefab" ), bombPosition.ToVector2().ToWorldCoordinatePosition(), Quaternion.identity ) );

			--remainingNextBombCount;
			remainingNextBombWaitingTime = 0.1f;
		}


        remainingSkillPlayTime -= Time.deltaTime;
        if ( remainingSkillPlayTime < 0.0f )
        {
			State_Set( HeroSkill.State.WaitingCoolTime );

			// The explosions were created with Instantiate rather than taken from the pool, so
			// they are destroyed here.
			for ( int n = skillEffectObjectList.Count, i = 0; i < n; ++i )
			{
				GameObject.Destroy( skillEffectObjectList[ i ] );
			}
			skillEffectObjectList.Clear();
        }
    }


	public override void OnUpdatePause()
	{
		base.OnUpdatePause();

		// Every particle system in each explosion's hierarchy is paused, and OnUpdateResume plays
		// the same systems again.
		for ( int n = skillEffectObjectList.Count, i = 0; i < n; ++i )
		{
			List< ParticleSystem > particleSystemList = skillEffectObjectList[ i ].GetAllComponentsInHierarchy< ParticleSystem >();
			for ( int p = particleSystemList.Count, j = 0; j < p; ++j )
			{
				particleSystemList[ j ].Pause();	
			}
		}
	}


	public override void OnUpdateResume()
	{
		base.OnUpdateResume();

		for ( int n = skillEffectObjectList.Count, i = 0; i < n; ++i )
		{
			List< ParticleSystem > particleSystemList = skillEffectObjectList[ i ].GetAllComponentsInHierarchy< ParticleSystem >();
			for ( int p = particleSystemList.Count, j = 0; j < p; ++j )
			{
				particleSystemList[ j ].Play();
			}
		}
	}
}
