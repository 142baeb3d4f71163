/*
 * Drives one pooled enemy sprite through its Generation, MoveToHero, Attacked and Dead states. It
 * rises from the ground while fading in, walks toward a hero position captured at initialization,
 * takes knockback and fades when hit, and finally returns itself to the zombie memory pool. Weapon
 * hits arrive through EffectCapsuleHeroEffectEventHandler, which calls Attacked to lower health,
 * add knockback and fire HealthChanged. OnUpdate handles fading, knockback and the HP bar each
 * frame, while OnFixedUpdate sets rigidbody velocity and the spawn rise. State_Set runs exit work
 * for the old state before entry work for the new one, and death is reached through CheckDead when
 * the state is set to MoveToHero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieController : BlMonoBehaviourObject
	, BlGameObjectMemoryPoolInterface
	, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler
{
	public UnityEngine.Transform zombieTransform { get; private set; }
	public enum Event{
		HealthChanged, 
		ReleaseMe
	}
	/// <summary>
	/// Subscribers receive HealthChanged with the negated, capped damage as data, and ReleaseMe
	/// with null when the zombie enters Dead.
	/// </summary>
	public delegate void EventHandler(ZombieController sender, Event zombieControllerEvent, object data);
	public event EventHandler Delegator;
	/// <summary>
	/// Throws when there are no subscribers, because GetInvocationList is called on the event field
	/// directly.
	/// </summary>
	public System.Delegate[] DelegatorList() {
		return this.Delegator.GetInvocationList();
	}
	public double initialHealth = 0;
	public double health = 0;
	public ZombieAttribute	attribute;
	int weaponStateLockCount = 0;
	HeroManager heroManager;
	HeroController targetHeroController;

	public UnityEngine.SpriteRenderer spriteRenderer;
	public UnityEngine.SpriteRenderer shadowSpriteRenderer;
	
	//factory
	public ZombieControllerFactoryInfo factoryInfo;

	// Use this for initialization
	protected
	override void OnAwake () {
		// Caches components and child parts. The hierarchy needs children named HpBar (holding
		// Background and Foreground) and Shadow, or FindChild returns null and the following
		// lookups throw.
		zombieTransform = GetComponent<Transform>();

		hpBarTransform = zombieTransform.FindChild("HpBar");
		hpBarBackgroundSpriteRenderer = hpBarTransform.FindChild("Background").GetComponent<SpriteRenderer>();
		hpBarForegroundSpriteRenderer = hpBarTransform.FindChild("Foreground").GetComponent<SpriteRenderer>();

		shadowTransform = zombieTransform.FindChild("Shadow");

		rigidBody2D = GetComponent<Rigidbody2D>();

		this._collider2D = base.GetComponent<CircleCollider2D>();
		this.shadowSpriteRenderer = zombieTransform.FindChild("Shadow").GetComponent<SpriteRenderer>();
		this.spriteRenderer = base.GetComponentInChildren<SpriteRenderer>();
		this.animator = zombieTransform.GetComponentInChildren<Animator>();


		// Runs the same reset used on pool reuse, so a freshly created zombie starts like a
		// recycled one.
		this.AwakeFromGameObjectMemoryPool();
	}

	#region BlGameObjectMemoryPoolInterface implementation.

	public void AwakeFromGameObjectMemoryPool(){
		// Drops every subscriber from the previous use. Owners must subscribe again, since both
		// damage and death invoke Delegator without a null check.
		this.Delegator = null;

		ScenePlayManager scene = TZSceneHelper.Scene();
		if(scene != null) {
			// When no scene is found, heroManager keeps its previous value or stays null, and
			// Initialize dereferences it.
			this.heroManager = scene.HeroManager_Get();
		}
		this.zombieTransform.localScale = BlVector3Helper.Create(1, 1, 1);
		
		this.bDustGenerated = false;
		this.damageReservedTotal = 0;

		// Re-arms the one-shot reward that GenerateReward consumes.
		this.hasReward = true;

	}

	protected
	override void OnRelease() {
		
	}
	#endregion

	private ZombieControllerKnockbackInfoController knockbackInfoController = new ZombieControllerKnockbackInfoController();
	// Use this for initialization
	protected
	override void OnStart () {
		this.Initialize();
	}
	public void Initialize() {
		this.initialized = true;
		// Normal zombies chase a hero chosen by RollDice over the hero count; every other type
		// chases hero 0.
		if(this.attribute.zombieType == ZombieAttribute.ZombieType.Normal) {
			this.targetHeroController = this.heroManager.Hero(BlRandomHelper.RollDice(this.heroManager.HeroCount()));
		} else {
			this.targetHeroController = this.heroManager.Hero(0);
		}
		this.Transform_Initialize();

		// The target is captured once here, so movement heads to this fixed point instead of
		// following the hero afterward.
		this.targetHeroPositionInMainCamera = this.targetHeroController.PositionInMainCamera().ToVector2().ToVector3();

		this.animator.Play("ZombieAnimation_MoveToHero");
		// Speed 0 holds the move animation still during Generation; entering MoveToHero sets the
		// real speed.
		this.animator.speed = 0;
		// Forcing None first makes State_Set's exit switch fall to its default case. This keeps
		// the Generation exit work (full alpha, blend material) from running just before
		// Generation entry resets everything.
		this.state = State.None;
		this.runtime = 0;
		this.State_Set(State.Generation);
	}
	float generationPlayTime = 0.3f;
	public enum State {
		None, 

		Generation, 
		MoveToHero, 
		Attacked, 
		Dead, 
	}
	/// <summary>
	/// Overwritten by Initialize; this initial value matters only before Initialize runs.
	/// </summary>
	State state = State.MoveToHero;
	/// <summary>
	/// Seconds spent in Attacked while no knockback power remains. It is compared with the current
	/// animation length to decide when to leave the state.
	/// </summary>
	float stateAttackedProcessTime = 0;
	float runtime = 0;
	
	// Update is called once per frame
	protected
	override void OnUpdate () {
		// Used only by the boss tint below, which compares it with the screen rectangle in the
		// same screen coordinates.
		Vector2 myPosition = BlVector3Extension.ToVector2(this.zombieTransform.position).ToScreenCoordinatePosition();

		this.knockbackInfoController.OnUpdate();
		this.HPBar_Update();
		switch(this.State_Get()) {
		case State.Generation:
			{
			// Alpha reaches 1 after 0.2 s, before the 0.3 s generationPlayTime ends; later frames
			// pass values above 1.
			this.spriteRenderer.color = BlColorHelper.Create(1, 1, 1, runtime / 0.2f);
			this.shadowSpriteRenderer.color = BlColorHelper.Create(1, 1, 1, runtime / 0.2f);
			this.runtime+=Time.deltaTime;
			if(this.runtime >= this.generationPlayTime) {
				this.State_Set(State.MoveToHero);
			}
			}break;
		case State.MoveToHero:
			{
				if(this.attribute.zombieType != ZombieAttribute.ZombieType.Normal) {
					// Boss types darken as they near the top. The band is the top 15% of the
					// screen, and the gauge runs from 0 at its lower edge to 1 at the top.
					// Example: Top 1000 gives a 150 band starting at 850, so y 925 gives (925 -
					// 850) / 150 = 0.5 black blend.
					float changeBarHeight = (BlDeviceInfo.ScreenRectScreenCoordinate().Top() * 0.15f);
					if(myPosition.y >= (BlDeviceInfo.ScreenRectScreenCoordinate().Top() - changeBarHeight) ) {
						float gaugeValue = ((myPosition.y) - (BlDeviceInfo.ScreenRectScreenCoordinate().Top() - changeBarHeight)) / changeBarHeight ;
						BlShaderTextureColorBlender.SetBlendingColor(this.spriteRenderer, 0, 0, 0, gaugeValue);
					} else {
						// Below the band the blend weight returns to 0.
						BlShaderTextureColorBlender.SetBlendingColor(this.spriteRenderer, 1, 1, 1, 0);
					}
				}
			}break;
		case State.Attacked:
			// Knockback is applied every frame in Attacked, including after death.
			this.KnockbackPower_Apply();
			if(this.health <= 0) {
				// The fade ratio counts down from 1 to 0 across one play of the current animation.
				// Clamping keeps it in range once elapsed time passes the animation length.
				float animationHandlingRatio = 1 - ((this.stateAttackedProcessTime) / this.animator.CurrentAnimationLength());
				if(animationHandlingRatio < 0) {
					animationHandlingRatio = 0;
				}
				if(animationHandlingRatio > 1) {
					animationHandlingRatio = 1;
				}
				BlShaderTextureColorBlender.SetOpacity(this.spriteRenderer.material, animationHandlingRatio);

				this.shadowSpriteRenderer.color = BlColorHelper.Create(this.shadowSpriteRenderer.color, animationHandlingRatio);

				this.hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(this.hpBarBackgroundSpriteRenderer.color, animationHandlingRatio);
				BlShaderClipRectangle.SetAlpha(this.hpBarForegroundSpriteRenderer, animationHandlingRatio);
				// Called every frame while dead, but hasReward lets only the first call drop
				// enzymes.
				this.GenerateReward();
			}
			// The timer advances only after knockback power has run out. So the fade and the
			// return to MoveToHero wait for the knockback to finish.
			if(this.knockbackInfoController.currentTotalPower == 0) {
				this.stateAttackedProcessTime += Time.deltaTime;
				if(this.stateAttackedProcessTime >= this.animator.CurrentAnimationLength()) {
					// Leaving Attacked goes through MoveToHero, whose entry calls CheckDead. A
					// dead zombie is diverted to Dead there and returned to the pool.
					this.State_Set(State.MoveToHero);
				}
			}

			break;
		default:
			break;
		}
	}




	private void GenerateReward() {
		// One-shot guard, re-armed by AwakeFromGameObjectMemoryPool.
		if(this.hasReward == false) {
			return;
		}
		this.hasReward = false;

		// The multiplier is 1 plus the implant bonus for the zombie's category, then scaled by the
		// currency effect. Example: implant 0.2 and currency factor 1 give 1.2.
		float rewardEnzymeMultiplier = 1;
		if(attribute.zombieType == ZombieAttribute.ZombieType.Normal) {
			rewardEnzymeMultiplier = rewardEnzymeMultiplier + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_GetByZombieNormal);
		} else {
			rewardEnzymeMultiplier = rewardEnzymeMultiplier + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_GetByZombieBoss);
		}
		rewardEnzymeMultiplier = rewardEnzymeMultiplier * TZCurrencyEffect.GetIncreaseEnzymeMutiply();

		ScenePlayManager scene = TZSceneHelper.Scene();
		if(attribute.zombieType == ZombieAttribute.ZombieType.Normal) {
			// Normal zombies drop one enzyme, or two on a critical kill. The value is divided by
			// the count, so the total is unchanged. Example: value 100 and multiplier 1.2 give one
			// drop of 120, or two drops of 60.
			int createCount = 1 ;
			if(this.bCriticalDead)
				createCount = 2;
			for(int i = 0; i < createCount; i++ )
				scene.coinManager.Enzyme_GenerateWithPopping(this.zombieTransform.position.MoveY(0.5f), this.attribute.rewardEnzymeValue * rewardEnzymeMultiplier / createCount, this.attribute.rewardEnzymeExponent, true);
		} else {
			int createCount;
			if(attribute.zombieType == ZombieAttribute.ZombieType.MiddleBoss) {
				// Random.Range with ints excludes the upper bound. This gives 6 to 10 drops for
				// MiddleBoss and 10 to 15 for other non-normal types, each carrying an equal
				// share.
				createCount = Random.Range(6, 11);
			} else {
				createCount = Random.Range(10, 16);
			}

			for(int i = 0 ; i < createCount ; i++ ) {
				scene.coinManager.Enzyme_GenerateWithPopping(this.zombieTransform.position, this.attribute.rewardEnzymeValue * rewardEnzymeMultiplier / createCount, this.attribute.rewardEnzymeExponent, true);
			}
		}
	}

	protected
	override void OnFixedUpdate () {
		// Skips physics until Initialize has run, and again after Dead clears the flag.
		if(this.initialized == false ) return;
		bool bIsGiant = (this.attribute.zombieType != ZombieAttribute.ZombieType.Normal);
		switch(this.State_Get()) {
		case State.Generation:
			{
			// Spawn rise: the sprite starts one full sprite height (twice the bounds extent) below
			// generatedPosition and climbs to it, while the clip rectangle grows with percentage.
			// Example: extents.y 0.5 at percentage 0.5 places it 0.5 below the spawn point.
			float percentage = (runtime / generationPlayTime);
			BlShaderClipRectangle.SetAlpha(this.spriteRenderer, percentage);
			BlShaderClipRectangle.SetClipRectangle(this.spriteRenderer, 0, 1 - percentage, 1, percentage);
			this.zombieTransform.position = BlVector2Helper.Create(zombieTransform.position.x, this.generatedPosition.y - this.spriteRenderer.bounds.extents.y * 2 * (1 - percentage)); 

			if(percentage >= 0.5f) {
				if(this.bDustGenerated == false) {
					this.bDustGenerated = true;
				}
			}
			}break;
		case State.Attacked:
			// Bosses keep walking toward the target while hit. Normal zombies were stopped and
			// made kinematic on entry to Attacked.
			if(bIsGiant == true) {
				Vector3 direction = zombieTransform.position.ToVector2().DirectionVector(targetHeroPositionInMainCamera.ToVector2());
				this.rigidBody2D.velocity = direction * this.attribute.moveSpeed;
			}
			break;
		case State.MoveToHero:
			{
				// Velocity is rewritten every physics step, from the current position toward the
				// target captured in Initialize.
				Vector3 direction = zombieTransform.position.ToVector2().DirectionVector(targetHeroPositionInMainCamera.ToVector2());
				this.rigidBody2D.velocity = direction * this.attribute.moveSpeed;
			}break;
		default:
			break;
		}
	}
	private void Transform_Initialize() {
	}
	public State State_Get() {
		return this.state;
	}
	public void State_Set(State newState) {
		// Exit work for the old state runs before the new state is stored; only leaving Generation
		// does anything.
		switch(this.State_Get()) {
		case State.Generation:
			///The initialized color of a ZombieController after it has been generated.
			this.spriteRenderer.color = BlColorHelper.Create(1, 1, 1, 1);
			this.shadowSpriteRenderer.enabled = true;
			this.shadowSpriteRenderer.color = BlColorHelper.Create(1, 1, 1, 1);

			// Replaces the clip-rectangle material set on entry to Generation with the color-blend
			// material at zero weight; the boss tint in OnUpdate writes to this blend color.
			BlShaderTextureColorBlender.SetMaterial(this.zombieTransform.GetComponentInChildren<Renderer>());
			BlShaderTextureColorBlender.SetBlendingColor(this.zombieTransform.GetComponentInChildren<Renderer>(), 0, 0, 0, 0);
			break;
		case State.MoveToHero://is the same with the following case State.Attacked
		case State.Attacked:
			break;
		default:
			break;
		}
		
		this.state = newState;
		switch(newState) {
		case State.Dead:
			// Owners are told first, then the effect manager and the pool take the object back,
			// and clearing initialized stops OnFixedUpdate. This throws if Delegator has no
			// subscribers.
			this.Delegator(this, Event.ReleaseMe, null);
			EffectCapsuleManager.CurrentActiveEffectCapsuleManager.WillBeDestroyed(this);
			BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Return(this);
			this.initialized = false;
			break;
		case State.Generation:
			// Entry to Generation hides the sprite and shadow, restarts the timer and remembers
			// the spawn point that OnFixedUpdate rises toward.
			this.spriteRenderer.color = BlColorHelper.Create(1, 1, 1, 0);
			this.shadowSpriteRenderer.color = BlColorHelper.Create(1, 1, 1, 0);
			this.shadowSpriteRenderer.enabled = false;
			this.runtime = 0;
			BlShaderClipRectangle.SetMaterial(this.spriteRenderer);
			this.generatedPosition = this.zombieTransform.position;
			break;
		case State.MoveToHero:
			animator.Play("ZombieAnimation_MoveToHero", /*layerIndex*/0, /*normalizedTime*/0);
			// Faster zombies play the walk animation faster, in proportion to moveSpeed.
			this.animator.speed = (this.factoryInfo.moveAnimationSpeed * this.attribute.moveSpeed);
			// A dead zombie switches to Dead inside this call and returns early, so physics is not
			// re-enabled on an object already back in the pool.
			if(this.CheckDead() == true) {
				return;
			}

		{
			rigidBody2D.isKinematic = false;
			this._collider2D.enabled = true;
		}
			break;
		case State.Attacked:
			
		{
			animator.Play("ZombieAnimation_Attacked", /*layerIndex*/0, /*normalizedTime*/0);
			
			this.animator.speed = this.factoryInfo.hitAnimationSpeed;
			// Only normal zombies leave physics while hit; bosses keep their collider on and their
			// body dynamic.
			if(this.attribute.zombieType == ZombieAttribute.ZombieType.Normal) {
				rigidBody2D.isKinematic = true;
				this._collider2D.enabled = false;
			}
			// Velocity is zeroed for every type; bosses get a new velocity in the next
			// OnFixedUpdate.
			rigidBody2D.velocity = Vector3.zero;
			
			this.stateAttackedProcessTime = 0;

			//HpBarDisplay
			this.HPBar_Show();
			break;
		}
		}
	}
	public void Attacked(double damage, float knockbackPower) {
		double calculatedDamage = damage;

		bool bHealthChangedTest = false;
		List<double> healthCheckList = new List<double>();
		float percentage = 100;
		// Builds threshold health values at every knockBackCoefficient percent step below 100,
		// stopping after the first negative one. The coefficient must be positive for this loop to
		// end.
		while(percentage >= 0) {
			percentage -= this.attribute.grapihcRecord.knockBackCoefficient;
			healthCheckList.Add(this.attribute.TotalHealth() * (percentage / 100));
		}
		int beforeHealthIndex = 0;
		// The index is the number of thresholds at or above current health, which is the band
		// health sits in.
		for(int i = 0 , iEnd = healthCheckList.Count ; i < iEnd ; i++) {
			if(this.health > healthCheckList[i]) {
				break;
			}
			beforeHealthIndex++;
		}

		int damagedHealthIndex = 0;
		double damagedHealth = this.health - calculatedDamage;
		for(int i = 0 , iEnd = healthCheckList.Count ; i < iEnd ; i++) {
			if(damagedHealth > healthCheckList[i]) {
				break;
			}
			damagedHealthIndex++;
		}


		// Example: TotalHealth 100 and coefficient 25 give thresholds 75, 50, 25, 0 and -25.
		// Health 80 is in band 0; a 30 hit leaves 50, which is band 2, so the bands differ and
		// knockback is added.
		if(beforeHealthIndex != damagedHealthIndex) {
			//넉백처리
			this.knockbackInfoController.Add(knockbackPower, 0.2f);
			bHealthChangedTest = true;
		}
		if(this.health > 0) {
			// Damage beyond the remaining health is capped for the event, so listeners see at most
			// the health that was left.
			if(calculatedDamage >= this.health) {
				calculatedDamage = health;
				health = 0;
			} else {
			}
			this.Delegator(this, Event.HealthChanged, -1 * calculatedDamage);
			// The uncapped damage is subtracted, and anything under 1 is clamped to 0, so a
			// fractional remainder counts as dead. Example: health 10 and damage 25 report -10,
			// then health drops to -25 and is clamped to 0.
			this.health -= damage;
			if(this.health < 1) {
				this.health = 0;
			}
		}
		if(damage > 0) {
			// Battle damage statistics record the full damage, not the capped amount.
			BlSingleton<GameSaveDataManager>.Instance.gnb_battleSceneDamage.Add(damage);
		}

		if(bHealthChangedTest == true) {
			this.State_Set(State.Attacked);
		} else {
			// A killing blow that stays in the same band still gets knockback and the Attacked
			// state, so the death fade always plays.
			if(this.health == 0) {
				this.knockbackInfoController.Add(knockbackPower, 0.2f);
				this.State_Set(State.Attacked);
			} else {

			}
		}
		
		this.HPBar_Show();
	}

	///<summary>좀비가 화면내에 있을 때 true를 반환한다. 그렇지 않다면 false.</summary>
	public bool InScreen() {
		// Only the top edge is checked: any position below the top of the world rectangle counts
		// as in screen.
		if( this.zombieTransform.position.y >= BlScreenCoordinate2D.RectWorldCoordinate().Top() ) {
			return false;
		}
		
		return true;
	}

	#region Lock Related
	public void Weapon_StateLock_Add() {
		this.weaponStateLockCount++;
	}
	public void Weapon_StateLock_Remove() {
		this.weaponStateLockCount--;
	}
	#endregion

	private void KnockbackPower_Apply() {
		// Moves up by the current knockback power each frame, not scaled by deltaTime, then clamps
		// to the top of the world rectangle.
		this.zombieTransform.position = this.zombieTransform.position.MoveY(knockbackInfoController.currentTotalPower);
		if(this.InScreen() == false) {
			this.zombieTransform.position = BlVector3Helper.Create(this.zombieTransform.position.x, BlScreenCoordinate2D.RectWorldCoordinate().Top(), this.zombieTransform.position.z);
		}
	}

	public bool AttackPossible() {
		if(this.state == State.Generation || this.state == State.Dead)
			return false;
		
		if(this.health <= 0)
			return false;
		
		// Once the damage already reserved covers the remaining health, this zombie is refused as
		// a target.
		if(this.damageReservedTotal >= this.health)
			return false;
		
		if(this.InScreen() == false)
			return false;
		
		return true;
	}
	public bool AttackImpossibleBecauseOfReservedDamage() {
		// Same checks as AttackPossible, minus the reserved-damage test.
		if(this.state == State.Generation || this.state == State.Dead)
			return false;
		
		if(this.health <= 0)
			return false;
		
		if( this.InScreen() == false)
			return false;
		
		return true;
	}
	public bool AttackPossibleEraser() {
		// Unlike the other checks, this one accepts zombies still in Generation.
		if(this.state == State.Dead)
			return false;
		
		if(this.health <= 0)
			return false;
		
		if(this.InScreen() == false)
			return false;
		
		return true;
	}

	#region EffectCapsule를 상속하는 Effect의 이벤트 핸들러
	public void EffectCapsuleHeroEffectEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray) {
		WeaponNewController.Event weaponControllerEvent = (WeaponNewController.Event)eventIdentifier;

		switch(weaponControllerEvent) {
		case WeaponNewController.Event.Hit:
			{
				if(health <= 0) {
					return;
					//이미 죽은 놈이다.
				}
				WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)dataArray[0];
				if(attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical) {
					BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetCriticalCount(1);
				}
				if(attackInfo.penetration == true) {
					// Counts a penetration only on a projectile's first pierce, when exactly one
					// of its penetrations has been used.
					if(attackInfo.remainingPenetrationCount == (attackInfo.initialPenetrationCount - 1)) {
						BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetPenetratedCount(1);
					}
				}

				this.Attacked(attackInfo.damage, attackInfo.knockbackPower);
				// Settles the reservation for this hit with its full damage, even when Attacked
				// capped it.
				this.damageReservedTotal -= attackInfo.damage;

				string[] hitSoundfileNameArray;
				if(this.attribute.grapihcRecord.gender == ZombieDataTableGraphicRecord.Gender.Female) {
					hitSoundfileNameArray = ZombieController.hitSoundFileNameArrayForFemale;
				} else {
					hitSoundfileNameArray = ZombieController.hitSoundFileNameArrayForMale;
				}
				BlSingleton<TZSoundManager>.Instance.Play(
					BlAudioSource.Type.Effect
					,(int)TZSoundManager.EffectChannelName.Zombie_Hit
					, hitSoundfileNameArray[Random.Range(0, hitSoundfileNameArray.Length)]
				);


				//Zombie가 Hit후 죽었다면
				if(health <= 0) {
					// This is recorded before the next OnUpdate calls GenerateReward, so a
					// critical kill doubles a normal zombie's enzyme drop count.
					if(attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical) {
						bCriticalDead = true;
					} else {
						bCriticalDead = false;
					}

					if(this.attribute.zombieType != ZombieAttribute.ZombieType.Normal) {
						BlSingleton<TZSoundManager>.Instance.Play(
							BlAudioSource.Type.Effect
							,(int)TZSoundManager.EffectChannelName.Zombie_Hit
							, "zombie_boss_death.wav"
						);
					} else {
						// Picks between the two normal death sounds by whether RollDice(100) is
						// below 50.
						if(BlRandomHelper.RollDice(100) < 50) {
							BlSingleton<TZSoundManager>.Instance.Play(
								BlAudioSource.Type.Effect
								,(int)TZSoundManager.EffectChannelName.Zombie_Hit
								, "zombie_death01.wav"
							);
						} else {
							BlSingleton<TZSoundManager>.Instance.Play(
								BlAudioSource.Type.Effect
								,(int)TZSoundManager.EffectChannelName.Zombie_Hit
								, "zombie_death02.wav"
							);
						}
					}
				}
			}break;
		default: break;
		}
	}
	#endregion

	private bool bCriticalDead = false;
	private bool bDustGenerated = false;
	/// <summary>
	/// Spawn position captured on entry to Generation; the rise in OnFixedUpdate ends here.
	/// </summary>
	private Vector2 generatedPosition;
	private bool remainingKnockbackTime = false;
	public bool initialized;
	public GameObject dustObject;
	private bool hasReward = true;
	private static string[] hitSoundFileNameArrayForMale = new string[]{
		"hit_zombie01_grunt01.wav",
		"hit_zombie01_grunt02.wav",
		"hit_zombie01_normal.wav",
		"hit_zombie02_grunt01.wav",
		"hit_zombie02_grunt02.wav",
		"hit_zombie02_normal.wav",
		"hit_zombie03_grunt01.wav",
		"hit_zombie03_grunt02.wav",
		"hit_zombie03_normal.wav"
	};
	private static string[] hitSoundFileNameArrayForFemale = new string[]{
		"hit_zombie01_grunt03.wav",
		"hit_zombie01_normal.wav",
		"hit_zombie02_grunt03.wav",
		"hit_zombie02_normal.wav",
		"hit_zombie03_normal.wav"
	};


	#region action watch particle process
	public void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target) {
		// Returns the finished particle system's root object to the shared pool.
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(rootGameObjectOfParticleSystem);
	}
	#endregion

	#region Damage process	
	/// <summary>
	/// Grows through DamageReserved_Add and shrinks by each landed hit's damage; it is reset on
	/// pool reuse.
	/// </summary>
	private double damageReservedTotal = 0;
	public void DamageReserved_Add(double damageReserved) {
		this.damageReservedTotal += damageReserved;
	}
	#endregion

	#region Shadow Process
	private Transform shadowTransform;
	public void Shadow_Initialize(int zombieGraphicIdentifier) {
		this.shadowTransform.localPosition = this.factoryInfo.shadowLocalPosition;
		this.shadowTransform.localScale = this.factoryInfo.shadowLocalScale;
	}
	#endregion

	#region HPBar Process
	[HideInInspector]public Transform hpBarTransform;
	private SpriteRenderer hpBarBackgroundSpriteRenderer;
	private SpriteRenderer hpBarForegroundSpriteRenderer;

	///<summary>현재 HPBar의 크기를 반환한다.</summary>
	public float HPBar_Height() {
		return this.hpBarBackgroundSpriteRenderer.sprite.Size(this.hpBarBackgroundSpriteRenderer.transform).y;
	}
	public Vector2 HPBar_Position() {
		return this.hpBarTransform.position;
	}
	public void HPBar_Initialize(int zombieGraphicIdentifier) {
		// Sets the foreground color and bar placement by zombie type, installs the clip material
		// that HPBar_Update crops, and starts the bar hidden.
		this.hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(1, 1, 1, 1);
		if(this.attribute.zombieType == ZombieAttribute.ZombieType.Normal) {
			this.hpBarForegroundSpriteRenderer.color = BlColorHelper.Create(0.000f, 0.8235294f, 0.25490198f , 1);
			this.hpBarTransform.localPosition = this.factoryInfo.hpBarLocalPositionNormal;
			this.hpBarTransform.localScale = this.factoryInfo.hpBarLocalScaleNormal;
		} else {
			this.hpBarForegroundSpriteRenderer.color = BlColorHelper.Create(0.9411765f, 0.15686275f, 0.000f , 1);
			this.hpBarTransform.localPosition = this.factoryInfo.hpBarLocalPositionBoss;
			this.hpBarTransform.localScale = this.factoryInfo.hpBarLocalScaleBoss;
		}
		BlShaderClipRectangle.SetMaterial(this.hpBarForegroundSpriteRenderer);
		
		this.hpBarTransform.gameObject.SetActive(false);
	}
	private float hpBarRemainingShowTime = 0;
	private void HPBar_Show() {
		// Each call restarts a 1.2 s display.
		this.hpBarRemainingShowTime = 1.2f;
		this.hpBarTransform.gameObject.SetActive(true);
	}
	private void HPBar_Update() {
		if(this.hpBarRemainingShowTime > 0) {
			this.hpBarRemainingShowTime -= Time.deltaTime;
			// Alpha is twice the remaining time, so it stays at 1 or above for the first 0.7 s and
			// fades over the last 0.5 s. Example: 0.25 s left gives alpha 0.5.
			float hpBarColorAlpha = this.hpBarRemainingShowTime;
			hpBarColorAlpha *= 2;
			if(hpBarColorAlpha <= 0) {
				this.hpBarTransform.gameObject.SetActive(false);
			} else {
				this.hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(1, 1, 1, hpBarColorAlpha);
				this.hpBarForegroundSpriteRenderer.color = this.hpBarForegroundSpriteRenderer.color.Clone(hpBarColorAlpha);
				// The foreground is cropped to the health fraction; health 30 of 120 gives a clip
				// width of 0.25.
				BlShaderClipRectangle.SetClipRectangle(this.hpBarForegroundSpriteRenderer, 0, 0, (float)(this.health / this.attribute.TotalHealth()), 1);
			}
		}
	}

	#endregion

	#region For Collider2D
	private Rigidbody2D rigidBody2D;
	public CircleCollider2D _collider2D;
	
	#endregion

	#region For Animation
	public Animator animator;
	#endregion

	private bool CheckDead() {
		if(this.health <= 0) {
			// Switches to Dead first, which notifies owners and returns the zombie to the pool,
			// then counts the kill, plus a boss kill for non-normal types.
			this.State_Set(ZombieController.State.Dead);
			
			BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(1);
			if(this.attribute.zombieType != ZombieAttribute.ZombieType.Normal) {
				BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetkillBoss(1);
			}
			return true;
		} else {
			return false;
		}
	}

	#region Initialization
	/// <summary>
	/// Target set once in Initialize and read by every velocity update in OnFixedUpdate.
	/// </summary>
	Vector3 targetHeroPositionInMainCamera;
	
	#endregion
}
