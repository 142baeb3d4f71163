/*
 * Drives a flamethrower weapon as a chain of effect capsules. Fire makes sure the hit effect is
 * pooled, then State_Begin_Initialize spawns a pooled flame aimed at the target and schedules an
 * event back into EffectCapsuleEventHandler. Each event reads the step stored in the capsule's
 * user data (step, flame effect, zombie, then step-specific extras) and starts the next step, so
 * control cycles from Begin through KeepFiring, RotateToNextTarget or Fadeout until the stream
 * ends. The fields firing, stopFire, attackSource and targetZombie are shared by all steps, and
 * firing blocks a new Fire until a step clears it. EffectCapsuleSystemEventHandler recovers when
 * an object a capsule depends on is destroyed, by retargeting or by shutting the stream down.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponNewFlameThrowerControllerNew : WeaponNewController
{
    /// <summary>
    /// Stored as element 0 of each main capsule's user data, so EffectCapsuleEventHandler knows
    /// which step just finished and which one to start next.
    /// </summary>
    enum State
    {
        Begin,
        KeepFiring,
        RotateToNextTarget,
        Fadeout,
    };


    /// <summary>
    /// Set by StopTappingAttack and checked only when a KeepFiring or RotateToNextTarget step ends
    /// or a related object is destroyed, so the stream stops at the next step boundary rather than
    /// at once. It is cleared whenever firing ends and at each Fire.
    /// </summary>
    private bool stopFire = false;
 
    /// <summary>
    /// Passed as the last value of each capsule's trigger event: Target marks the main stream,
    /// NearTarget marks a splash hit on a neighbouring zombie.
    /// </summary>
    enum TargetType
    {
        Target,
        NearTarget,
    };

    /// <summary>
    /// Zombie the main stream currently aims at; set by Begin and RotateToNextTarget, cleared by
    /// Fadeout. EffectCapsuleSystemEventHandler compares each capsule's zombie with it to tell the
    /// main stream from splash capsules.
    /// </summary>
    ZombieController targetZombie;



    public override bool AttackRangeExists()
    {
        return true;
    }
    /// <summary>
    /// The reach is 80% of the top edge of the screen rectangle; if that top is at 5.0, attacks
    /// reach up to Y 4.0.
    /// </summary>
    public override float AttackRangeY()
    {
        return BlDeviceInfo.ScreenRectScreenCoordinate().Top() * 0.8f;
    }

    /// <summary>
    /// Particle start speed used for the tapping flame at Begin and for every KeepFiring and
    /// RotateToNextTarget step; auto fire starts at 1.2, twice this value.
    /// </summary>
    private float TappingEffectPower()
    {
        return 0.6f;
    }



    /// <summary>
    /// The three target-effect names resolve to the same prefab, so Fire's three pool checks create
    /// one pooled original and every damage type shows the same hit effect.
    /// </summary>
    private string TargetEffectNormalPrefabName()
    {
        return "FlameThrower_damage.prefab";
    }

    private string TargetEffectCriticalPrefabName()
    {
        return "FlameThrower_damage.prefab";
    }

    private string TargetEffectPenetrationPrefabName()
    {
        return "FlameThrower_damage.prefab";
    }

    /// <summary>
    /// Flame effects differ by source (the short one for auto) and by whether a unit of special
    /// ammo was spent; State_Begin_Initialize picks one of these four.
    /// </summary>
    private string FlameThrowerPrefabName_Auto()
    {
        return "FlameThrower_short.prefab";
    }

    private string FlameThrowerPrefabName_Tapping()
    {
        return "flameThrower.prefab";
    }

    private string FlameThrowerSpeicalAmmoPrefabName_Auto()
    {
        return "FlameThrower_short_special.prefab";
    }

    private string FlameThrowerSpeicalAmmoPrefabName_Tapping()
    {
        return "flameThrower_special.prefab";
    }

    /// <summary>
    /// The flame is retagged with this tag after it is requested, so lookups by EffectObjectTag
    /// return only hit effects and lookups by this tag return only the flame, letting the two be
    /// released separately.
    /// </summary>
    protected string EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source attackSource)
    {
        if (attackSource == WeaponNewControllerAttackInfo.Source.Auto)
        {
            return "HeroWeaponEffectFlameThrowerAuto";
        }
        return "HeroWeaponEffectFlameThrowerTapping";
    }

    protected override bool SoundActive()
    {
        return true;
    }

    /// <summary>
    /// セクター開始
    /// </summary>
    /// <param name="zombieController"></param>
    /// <param name="attackSource"></param>
    void State_Begin_Initialize(ZombieController zombieController, WeaponNewControllerAttackInfo.Source attackSource)
    {
        // Guards against starting a second stream; Fire calls this before it sets firing itself,
        // so the check passes for a fresh shot.
        if (this.firing) { return; }

        this.targetZombie = zombieController;

        this.firing = true;

        EffectCapsule effectCapsule = null;

        GameObject bulletEffect = null;

        Transform bulletEffectTransform=null;
        float power = 0.0f;
        // Any positive ammo count picks the special flame and spends one unit; the Begin case of
        // EffectCapsuleEventHandler adds it back, so with ammo 3 the count is 2 during Begin and
        // returns to 3 afterwards.
        bool useSpecialAmmo = false;

        if (attackSource == WeaponNewControllerAttackInfo.Source.Auto)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
            {
                useSpecialAmmo = true;
                BlSingleton<GameSaveDataManager>.Instance.resource.ammo--;
                // Pools one inactive instance under the prefab name the first time it is needed;
                // later shots only request it from the pool.
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.FlameThrowerSpeicalAmmoPrefabName_Auto()))
                {
                    var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.FlameThrowerSpeicalAmmoPrefabName_Auto()));
                    origin.tag = this.EffectObjectTag();
                    origin.SetActive(false);
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.FlameThrowerSpeicalAmmoPrefabName_Auto());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.FlameThrowerSpeicalAmmoPrefabName_Auto());
            }
            else
            {
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.FlameThrowerPrefabName_Auto()))
                {
                    var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.FlameThrowerPrefabName_Auto()));
                    origin.tag = this.EffectObjectTag();
                    origin.SetActive(false);
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.FlameThrowerPrefabName_Auto());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.FlameThrowerPrefabName_Auto());
            }
            // Auto flames start at start speed 1.2; tapping flames use TappingEffectPower.
            power = 1.2f;
        }
        else
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
            {
                useSpecialAmmo = true;
                BlSingleton<GameSaveDataManager>.Instance.resource.ammo--;
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.FlameThrowerSpeicalAmmoPrefabName_Tapping()))
                {
                    var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.FlameThrowerSpeicalAmmoPrefabName_Tapping()));
                    origin.tag = this.EffectObjectTag();
                    origin.SetActive(false);
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.FlameThrowerSpeicalAmmoPrefabName_Tapping());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.FlameThrowerSpeicalAmmoPrefabName_Tapping());
            }
            else
            {
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.FlameThrowerPrefabName_Tapping()))
                {
                    var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.FlameThrowerPrefabName_Tapping()));
                    origin.tag = this.EffectObjectTag();
                    origin.SetActive(false);
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.FlameThrowerPrefabName_Tapping());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.FlameThrowerPrefabName_Tapping());
            }
            power = this.TappingEffectPower();
        }

        bulletEffectTransform = bulletEffect.transform;
        bulletEffect.SetActive(true);

        // Restarting every child emitter from time 0 keeps a reused pooled effect from showing
        // particles left over from its last use.
        ParticleSystem[] bulletEffectEmitterArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem emitter in bulletEffectEmitterArray)
        {
            emitter.Stop();
            emitter.Clear();
            emitter.time = 0.0f;
            emitter.enableEmission = true;
            emitter.Play();
        }

        // Replaces the EffectObjectTag given at pool creation, so the flame is not returned
        // together with hit effects in KeepFiring.
        bulletEffect.tag = this.EffectObjectFlameThrowerTag(attackSource);
        bulletEffectTransform.position = heroController.WeaponPosition().ToVector2();


        // User data layout for this step: step, flame effect, target zombie, whether special ammo
        // was spent, attack source; the Begin case of EffectCapsuleEventHandler reads indices 3
        // and 4.
        effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(
            State.Begin, 
            bulletEffect, 
            zombieController, 
            useSpecialAmmo, 
            attackSource);

        // Over 1 second the flame turns toward the zombie with a -90 degree offset, while each
        // emitter's start speed moves toward power.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0)
            .Initialize(1.0f, bulletEffectTransform, zombieController.zombieTransform, -90.0f, true);

        foreach (ParticleSystem emitter in bulletEffectEmitterArray)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0)
                .Initialize(1.0f, emitter, bulletEffectTransform, zombieController.zombieTransform, 0.0f, power);
        }

        if (this.SoundActive())
        {
            BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "flamethrower_fire_1shot.wav");
        }
        // Reads the field attackSource, which Fire sets before calling here. Only tapping starts
        // the looping sound, which is stopped by name whenever the stream ends.
        if (this.SoundActive() && this.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
        {
            BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "flamethrower2.ogg",true);
        }
        // Queued at index 1, this raises event 1 with TargetType.Target in
        // EffectCapsuleEventHandler, which then runs the Begin case.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1)
            .Initialize(
                this, 
                this.EffectCapsuleEventHandler, 
                1, 
                bulletEffect, 
                zombieController, 
                TargetType.Target);
    }


    /// <summary>
    /// ターゲットに攻撃中
    /// </summary>
    /// <param name="zombieController"></param>
    /// <param name="bulletEffect"></param>
    void State_KeepFiring_Initialize(ZombieController zombieController, GameObject bulletEffect)
    {
        // Each step builds fresh attack info from the zombie's total health and calls BulletUsed;
        // the KeepFiring and RotateToNextTarget cases end the stream once remainingBulletCount
        // reaches 0.
        WeaponNewControllerAttackInfo attackInfo = this.GenerateAttackInfo(this.attackSource, zombieController.attribute.TotalHealth());
        this.BulletUsed();


        // Only four user data entries here, with the attack info at index 3; the KeepFiring case
        // of the handler does not read it.
        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(
            State.KeepFiring, 
            bulletEffect, 
            zombieController, 
            attackInfo);


        // A critical result picks the critical hit effect; otherwise penetration picks its own
        // effect, else the normal one. All three names share one prefab.
        GameObject targetEffect = null;
        if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
        {
            targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectCriticalPrefabName());
        }
        else
        {
            if (attackInfo.penetration)
            {
                targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectPenetrationPrefabName());
            }
            else
            {
                targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectNormalPrefabName());
            }
        }

        Transform targetEffectTransform = targetEffect.transform;
        targetEffect.tag = this.EffectObjectTag();
        targetEffect.SetActive(true);

        ParticleSystem[] emitterArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        // Hands attackInfo to the zombie's own handler with identifier 3. Alongside it run a hit
        // effect pinned within ±0.1 of the zombie, a 0.3 second tint toward half-transparent red,
        // and the damage number.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0)
            .Initialize(
                zombieController, 
                zombieController.EffectCapsuleHeroEffectEventHandler, 
                3, 
                attackInfo);
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0)
            .Initialize(
                targetEffectTransform, 
                zombieController.zombieTransform, 
                BlVector2Helper.Create(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)));
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0)
            .Initialize(
                0.3f, 
                zombieController.zombieTransform, 
                zombieController.spriteRenderer, 
                BlColorHelper.Create(1.0f, 0.0f, 0.0f, 0.0f), 
                BlColorHelper.Create(1.0f, 0.0f, 0.0f, 0.5f));

        this.GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, zombieController, attackInfo);

        // Reads the flame's emitters, not the hit effect's, and holds their start speed at
        // TappingEffectPower over 0.5 seconds.
        foreach (ParticleSystem emitter in emitterArray)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0)
                .Initialize(0.5f, emitter, bulletEffect.transform, zombieController.zombieTransform, 0.0f, this.TappingEffectPower());
        }
        // Event 1 carries the hit effect rather than the flame; the handler takes the flame from
        // user data index 1, not from this data.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1)
            .Initialize(
                this, 
                this.EffectCapsuleEventHandler, 
                1, 
                targetEffect, 
                zombieController, 
                TargetType.Target);


        // Splash happens only on tapping: the same attackInfo is applied to up to SplashMaxCount
        // other attackable zombies within SplashDistance of the target. With SplashMaxCount 2, the
        // first two list entries that pass the checks are hit and then the loop stops.
        if (this.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
        {
            // Walks the list in the order SortedZombieControllerList returns for the target's
            // position; skipped entries do not count toward the cap.
            List<ZombieController> zombieControllerList = this.zombieManager.SortedZombieControllerList(zombieController.zombieTransform.position);
            int zombieControllerAddedCount = 0;
            for (int i = 0, iMax = zombieControllerList.Count; i < iMax; i++)
            {
                ZombieController zc = zombieControllerList[i];
                if (zombieControllerAddedCount >= this.heroController.scriptData.definitionRecord.SplashMaxCount) { break; }
                if (zc == zombieController) { continue; }
                if (zc.AttackPossible() == false) { continue; }
                // Distance is measured from the primary target, not from the hero.
                if ((zombieController.zombieTransform.position - zc.zombieTransform.position).magnitude > this.heroController.scriptData.definitionRecord.SplashDistance) { continue; }

                zombieControllerAddedCount++;

                EffectCapsule effectCapsule2 = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);

                // Splash capsules carry only three user data entries and a zombie other than
                // targetZombie, so a destroyed splash target only releases its hit effect in
                // EffectCapsuleSystemEventHandler.
                effectCapsule2.UserData(
                    State.KeepFiring, 
                    bulletEffect, 
                    zc);

                GameObject targetEffect2 = null;
                if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
                {
                    targetEffect2 = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectCriticalPrefabName());
                }
                else
                {
                    if (attackInfo.penetration)
                    {
                        targetEffect2 = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectPenetrationPrefabName());
                    }
                    else
                    {
                        targetEffect2 = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectNormalPrefabName());
                    }
                }

                Transform targetEffectTransform2 = targetEffect2.transform;
                targetEffect2.tag = this.EffectObjectTag();
                targetEffect2.SetActive(true);

                effectCapsule2.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0)
                    .Initialize(
                        zc, 
                        zc.EffectCapsuleHeroEffectEventHandler, 
                        3, 
                        attackInfo);
                effectCapsule2.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0)
                    .Initialize(
                        targetEffectTransform2, 
                        zc.zombieTransform, 
                        BlVector2Helper.Create(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)));
                effectCapsule2.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0)
                    .Initialize(
                        0.3f, 
                        zc.zombieTransform, 
                        zc.spriteRenderer, 
                        BlColorHelper.Create(1.0f, 0.0f, 0.0f, 0.0f), 
                        BlColorHelper.Create(1.0f, 0.0f, 0.0f, 0.5f));

                this.GenerateDamageNumberEffect(effectCapsule2, 0, 0.3f, zc, attackInfo);

                // Identifier 2 sends the splash cleanup to the first branch of
                // EffectCapsuleEventHandler, which releases the hit effect and clears the tint but
                // never advances the stream.
                effectCapsule2.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1)
                    .Initialize(
                        this, 
                        this.EffectCapsuleEventHandler, 
                        2, 
                        targetEffect2, 
                        zc, 
                        TargetType.NearTarget);

            }
        }
    }


    /// <summary>
    /// ターゲット切り替え
    /// </summary>
    /// <param name="zombieController"></param>
    /// <param name="bulletEffect"></param>
    void State_RotateToNextTarget_Initialize(ZombieController zombieController, GameObject bulletEffect)
    {
        // The hero turns toward the new zombie with a random offset of up to ±0.3 on each axis,
        // and the flame snaps back to the weapon position before turning.
        Vector2 randomHitPosition = this.GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
        heroController.LookAt(zombieController.gameObject.transform.position.ToVector2() + randomHitPosition);

        var bulletEffectTransform = bulletEffect.transform;

        bulletEffectTransform.position = heroController.WeaponPosition().ToVector2();

        // Updating targetZombie here makes later destroy events for this zombie be treated as the
        // main stream.
        this.targetZombie = zombieController;

        var effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(
            State.RotateToNextTarget, 
            bulletEffect, 
            zombieController);

        // Index 0 turns the flame over 0.5 seconds, index 1 waits 0.3 seconds while emitter speed
        // is held, and index 2 raises event 1 so the RotateToNextTarget case starts KeepFiring or
        // a fade-out.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0)
            .Initialize(0.5f, bulletEffectTransform, zombieController.zombieTransform, -90.0f, false);

        ParticleSystem[] bulletEffectEmitterArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem emitter in bulletEffectEmitterArray)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0)
                .Initialize(
                    1.0f,
                    emitter, 
                    bulletEffectTransform, 
                    zombieController.zombieTransform, 
                    0.0f, 
                    this.TappingEffectPower());
        }

        effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(1)
            .Initialize(0.3f);
                
        foreach (ParticleSystem emitter in bulletEffectEmitterArray)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(1)
                .Initialize(
                    1.0f,
                    emitter, 
                    bulletEffectTransform, 
                    zombieController.zombieTransform, 
                    0.0f, 
                    this.TappingEffectPower());
        }

        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(2)
            .Initialize(
                this,
                this.EffectCapsuleEventHandler,
                1,
                bulletEffect,
                zombieController,
                TargetType.Target);
    }

    /// <summary>
    /// 停止後
    /// </summary>
    /// <param name="targetZombie"></param>
    /// <param name="bulletEffect"></param>
    void State_Fadeout_Initialize(ZombieController targetZombie, GameObject bulletEffect)
    {
        // The field is cleared, but the parameter of the same name still holds the zombie the
        // flame was aimed at, which the emitter commands below use.
        this.targetZombie = null;

        // The zombie slot is null and no trigger event is queued, so this capsule only winds the
        // flame down.
        var effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(
            State.Fadeout, 
            bulletEffect, 
            null);

        ParticleSystem[] emitterArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0, iMax = emitterArray.Length; i < iMax; i++)
        {
            // Turning emission off lets live particles finish while start speed falls to 0 over
            // 0.5 seconds, aimed at the zombie's position at this moment.
            emitterArray[i].enableEmission = false;
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0)
                .Initialize(0.5f, emitterArray[i], bulletEffect.transform, targetZombie.zombieTransform.position, 0.0f, 0.0f);
        }
    }



    /// <summary>
    /// オートボタンをはなしたとき
    /// </summary>
    public override void StopTappingAttack()
    {
        // The stream ends at the next KeepFiring or RotateToNextTarget boundary, or on a destroy
        // event for the main target.
        this.stopFire = true;
        //Note:firingは自動でfalseになるまで待つ
    }


    protected override bool DoNotProcessPenetration()
    {
        return true;
    }


    /// <summary>
    /// 召喚士の発射方式による攻撃
    /// </summary>
    /// <param name="attackSource"></param>
    /// <param name="target"></param>
    public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
    {
        // A second Fire while a stream runs is ignored; firing is cleared only when a step or
        // destroy event ends the stream.
        if (this.firing) { return; }

        Vector2 randomHitPosition = this.GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
        heroController.LookAt(target.gameObject.transform.position.ToVector2() + randomHitPosition);

        this.stopFire = false;

        // Called at every Fire to stop the loop sound and return flame effects left from the
        // previous stream before a new one is requested.
        this.OnNextWave();

        // Makes sure a pooled hit effect exists before any KeepFiring step requests one; since the
        // three names are equal, only the first check can create an instance.
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.TargetEffectNormalPrefabName()))
        {
            var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.TargetEffectNormalPrefabName()));
            origin.tag = this.EffectObjectTag();
            origin.SetActive(false);
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.TargetEffectNormalPrefabName());
        }
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.TargetEffectCriticalPrefabName()))
        {
            var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.TargetEffectCriticalPrefabName()));
            origin.tag = this.EffectObjectTag();
            origin.SetActive(false);
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.TargetEffectCriticalPrefabName());
        }
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.TargetEffectPenetrationPrefabName()))
        {
            var origin = (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(this.TargetEffectPenetrationPrefabName()));
            origin.tag = this.EffectObjectTag();
            origin.SetActive(false);
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(origin, this.TargetEffectPenetrationPrefabName());
        }

        // Must be stored before State_Begin_Initialize, which reads this field for the loop sound;
        // every later step reads it as well.
        this.attackSource = attackSource;
        State_Begin_Initialize(target, attackSource);

        this.firing = true;
    }



    public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
    {
        // Identifier 2 comes only from splash capsules: release their hit effect and, if the
        // zombie is still in the manager's list, reset its tint to white with alpha 0.
        if (eventIdentifier == 2)
        {
            ZombieController zombieController = (ZombieController)sender.UserData()[2];
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
            if (TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(zombieController))
            {
                BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1.0f, 1.0f, 1.0f, 0.0f));
            }

            return;
        }

        // Identifier 1 closes a main-stream step; the capsule's user data gives the step, and the
        // third value of the data array says main or splash.
        if (eventIdentifier == 1)
        {
            State state = (State)sender.UserData()[0];
            
            GameObject bulletEffect = (GameObject)sender.UserData()[1];
            ZombieController zombieController = (ZombieController)sender.UserData()[2];

            TargetType targetType = (TargetType)dataArray[2];

            // Releases the hit effect, resets the tint and stops the loop sound without advancing
            // the stream.
            if (targetType == TargetType.NearTarget)
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
                BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1.0f, 1.0f, 1.0f, 0.0f));
                BlSoundManager.Instance.Stop("flamethrower2.ogg");
                return;
            }

            switch (state)
            {
                case State.Begin:
                    {
                        // Begin case: refunds the special-ammo unit taken at the start, then
                        // always moves on to KeepFiring on the same zombie with the same flame
                        // reference.
                        bool useSpeicalAmmo = (bool)sender.UserData()[3];
                        WeaponNewControllerAttackInfo.Source attackSource = (WeaponNewControllerAttackInfo.Source)sender.UserData()[4];

                        if (useSpeicalAmmo)
                        {
                            BlSingleton<GameSaveDataManager>.Instance.resource.ammo++;
                        }
                        if (attackSource == WeaponNewControllerAttackInfo.Source.Auto)
                        {
                            //スペシャル弾で出来るエフェクトはオートのとき消してしまう
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                        }

                        this.State_KeepFiring_Initialize(zombieController, bulletEffect);

                    }
                    break;
                case State.KeepFiring:
                    {
                        // Clears the red tint and returns this step's hit effect; the flame
                        // carries the flamethrower tag and so stays out of this release.
                        BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1.0f, 1.0f, 1.0f, 0.0f));

                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));

                        // Auto fire ends here after one hit; tapping ends when bullets run out or
                        // stopFire is set. Tapping fades the flame out, auto returns it to the
                        // pool, and both clear firing and stopFire so Fire can start again.
                        if (this.attackSource == WeaponNewControllerAttackInfo.Source.Auto || this.remainingBulletCount == 0 || this.stopFire)
                        {
                            if (this.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
                            {
                                this.State_Fadeout_Initialize(targetZombie, bulletEffect);
                            }
                            else
                            {
                                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                            }
                            this.firing = false;
                            this.stopFire = false;

                            BlSoundManager.Instance.Stop("flamethrower2.ogg");
                            return;
                        }

                        // Otherwise tapping continues: no target ends the stream, a different
                        // zombie starts a rotation, and the same zombie gets another KeepFiring
                        // step.
                        ZombieController nextZombieController = NextTarget();

                        if (nextZombieController == null)
                        {
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                            this.firing = false;
                            this.stopFire = false;
                            BlSoundManager.Instance.Stop("flamethrower2.ogg");
                            return;
                        }
                        if (nextZombieController != zombieController)
                        {
                            this.State_RotateToNextTarget_Initialize(nextZombieController, bulletEffect);
                        }
                        else
                        {
                            this.State_KeepFiring_Initialize(zombieController, bulletEffect);
                        }



                    }
                    break;
                case State.RotateToNextTarget:
                    {
                        // After a rotation the bullet and stop checks run again, and the flame
                        // fades out before the first hit on the new zombie if either one holds.
                        if (this.remainingBulletCount == 0 || this.stopFire)
                        {
                            this.State_Fadeout_Initialize(targetZombie, bulletEffect);
                            this.firing = false;
                            this.stopFire = false;
                            BlSoundManager.Instance.Stop("flamethrower2.ogg");
                            return;
                        }

                        this.State_KeepFiring_Initialize(zombieController, bulletEffect);
                    }
                    break;

                // Releases the flame, the hit effects and the flame-tagged objects tied to the
                // capsule.
                case State.Fadeout:
                    {
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectFlameThrowerTag(this.attackSource)));
                    }
                    break;
            }
        }

    }


    /// <summary>
    /// Handles only the case where an object a capsule depends on was destroyed; other system
    /// events are ignored.
    /// </summary>
    public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
    {

        switch (eventType)
        {

            case EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed:
                {
                    // Capsules for a zombie other than targetZombie, such as splash capsules, only
                    // release their hit effects.
                    if ((ZombieController)sender.UserData()[2] != this.targetZombie)
                    {
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
                        break;
                    }

                    bool returnBulletEffect = false; 
                    bool returnOwn = false; 
                    GameObject bulletEffect = null;
                    ZombieController nextZombieController = null;

                    // For the main target, auto fire or a pending stop ends the stream. Tapping
                    // instead tries NextTarget and reuses the flame found among the capsule's
                    // flame-tagged objects.
                    if (this.attackSource == WeaponNewControllerAttackInfo.Source.Auto || this.stopFire)
                    {
                        this.firing = false;
                        if (this.stopFire)
                        {
                            this.stopFire = false;
                        }
                        returnBulletEffect = true;
                        returnOwn = true;
                        BlSoundManager.Instance.Stop("flamethrower2.ogg");
                    }
                    else
                    {
                        nextZombieController = this.NextTarget();

                        returnOwn = true;
                        if (nextZombieController == null)
                        {
                            this.firing = false;
                            this.stopFire = false;
                            returnBulletEffect = true;
                        }
                        else
                        {
                            // If the capsule holds no flame-tagged object there is nothing to
                            // retarget, so the stream ends.
                            List<GameObject> objectList = sender.CommandRelatedObjectListWithTag(this.EffectObjectFlameThrowerTag(this.attackSource));
                            if (objectList == null || objectList.Count == 0)
                            {
                                this.firing = false;
                                this.stopFire = false;
                                returnBulletEffect = true;
                            }
                            else
                            {
                                bulletEffect = objectList[0];
                                returnBulletEffect = false;
                            }
                        }
                    }

                    // returnOwn is set on every path above, so the capsule's hit effects are
                    // always released.
                    if (returnOwn)
                    {
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
                    }

                    // Ending the stream: tapping fades out the flame from user data index 1, while
                    // auto returns the capsule's flame-tagged objects.
                    if (returnBulletEffect)
                    {
                        if (this.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
                        {
                            bulletEffect = (GameObject)sender.UserData()[1];
                            this.State_Fadeout_Initialize(targetZombie, bulletEffect);
                        }
                        else
                        {
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectFlameThrowerTag(this.attackSource)));
                        }
                        BlSoundManager.Instance.Stop("flamethrower2.ogg");
                    }
                    else if (nextZombieController == null || !nextZombieController.gameObject.activeInHierarchy)
                    {
                        // A next zombie that is inactive in the hierarchy also ends the stream, in
                        // the same way.
                        if (this.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
                        {
                            bulletEffect = (GameObject)sender.UserData()[1];
                            this.State_Fadeout_Initialize(targetZombie, bulletEffect);
                        }
                        else
                        {
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectTag()));
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(this.EffectObjectFlameThrowerTag(this.attackSource)));
                        }

                        BlSoundManager.Instance.Stop("flamethrower2.ogg");

                    }
                    else
                    {
                        // Otherwise the reused flame is rotated toward the next zombie and the
                        // cycle continues.
                        this.State_RotateToNextTarget_Initialize(nextZombieController, bulletEffect);
                    }
                
                }
                break;
        }
    }

    /// <summary>
    /// Used both at a wave change and at the start of each Fire. Returning by name covers the two
    /// plain flames, and returning by tag also catches the special-ammo flames, which carry the
    /// same tags.
    /// </summary>
    public override void OnNextWave()
    {
        BlSoundManager.Instance.Stop("flamethrower2.ogg");
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(this.FlameThrowerPrefabName_Tapping());
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(this.FlameThrowerPrefabName_Auto());
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(this.EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source.Auto));
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(this.EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source.Tapping));
    }
}
