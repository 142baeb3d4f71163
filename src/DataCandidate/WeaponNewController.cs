/*
 * Abstract base for hero weapons that attack zombies. Subclasses implement Fire and the
 * effect-capsule event handler, while this base picks targets, rolls damage, criticals and
 * penetration, counts bullets and spawns pooled visuals. Damage starts from the hero's table
 * record and passes through GetDamageNormal's chain of lab, implant, skill and special-ammo
 * factors; GenerateAttackInfo then packs the result into a WeaponNewControllerAttackInfo value.
 * Most shared state lives in singletons: save data (lab levels, implant, ammo), the skill effect
 * board, data tables and the game object memory pool. Instances should come from Generate, so
 * heroController and zombieManager are set before any other member runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class WeaponNewController : MonoBehaviour, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler {
    public enum Event {
        FireEffectFinished, BulletEffectFinished, TargetEffectFinished, Hit
    }
    /// <summary>
    /// Colours indexed by GenerateDamageNumberEffect: 0 for auto attacks, 1 for tapping attacks, 2
    /// for criticals. It must hold at least three entries, or that method throws.
    /// </summary>
    public Color[] numberPanelColorArray;

    public HeroController heroController;
    public ZombieManager zombieManager;
    public bool firing;
    public WeaponNewControllerAttackInfo.Source attackSource;

    public abstract void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target);

    public abstract void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray);

    /// <summary>
    /// Reads through heroController.heroManager, so it fails until heroController is assigned,
    /// which Generate does.
    /// </summary>
    public WeaponEffectManager weaponEffectManager {
        get {
            return heroController.heroManager.weaponeEffectManager;
        }
    }

    /// <summary>
    /// Public read, but only this class or subclasses can write it; BulletReload refills it and
    /// BulletUsed counts it down.
    /// </summary>
    public int remainingBulletCount {
        get;
        protected set;
    }

    public virtual void FireNullTarget(Vector2 targetPosition) {}
    public virtual void PlayTappingAttackLoopingBackground() {}
    public virtual void StopTappingAttackLoopingBackground() {}
    public virtual void StopTappingAttack() {}
    public virtual void StopTappingSound() {}
    public virtual void PlayTappingFinishSound() {}
    protected virtual bool DoNotProcessPenetration() {return false;}
    public virtual void PlayReadySound() {}
    public virtual void StopReadySound() {}
    protected virtual bool SoundActive() {return true;}
    public virtual void OnNextWave() {}
    public virtual void PlayImmediateAttackSound() {}
    /// <summary>
    /// MonoBehaviours cannot be built with new, so this makes an empty GameObject named after T,
    /// adds T to it and wires the shared managers. The caller gets the component back, not the
    /// GameObject.
    /// </summary>
    public static T Generate<T>(HeroController heroController, ZombieManager zombieManager) where T : WeaponNewController {
        //create
        GameObject generatedGameObject = new GameObject();
        generatedGameObject.name = typeof(T).Name;
        T result = generatedGameObject.AddComponent<T>();

        //initialize
        result.heroController = heroController;
        result.zombieManager = zombieManager;
        result.firing = false;

        return result;
    }


    //---------- 공격시 이펙트 생성 ----------
    //common
    protected string EffectLayerName() {
        return "Hero Effect";
    }

    /// <summary>
    /// Virtual, so an override changes both the tag put on damage number panels and the tag
    /// ReturnEffect uses to take effects back to the pool.
    /// </summary>
    protected virtual string EffectObjectTag() {
        return "HeroWeaponEffect";
    }

    protected virtual float PenetrationMinimumDistance() {
        return 0.25f;
    }

    protected virtual float PenetrationMinimumAngleDifference() {
        return 20;
    }

    public virtual bool AttackRangeExists() {
        return false;
    }

    /// <summary>
    /// Any negative value turns off the screen-height filter in NextTarget; the base returns -1, so
    /// the filter is off unless a subclass overrides this.
    /// </summary>
    public virtual float AttackRangeY() {
        return -1;
    }

    //return null if no next target exists
    public virtual ZombieController NextTarget() {
        if (zombieManager.ZombieList().Count == 0) {
            return null;
        }

        //sort
        zombieManager.SortByDistanceToObject(heroController.PositionInMainCamera());

        //try find
        List<ZombieController> allZombieControllerList = zombieManager.ZombieList();
        int zombieControllerCount = allZombieControllerList.Count;
        for (int i = 0; i < zombieControllerCount; i++) {
            ZombieController controller = allZombieControllerList[i];
            if (controller.AttackPossible()) {
                if (AttackRangeY() >= 0) {
                    Vector2 position = controller.zombieTransform.position.ToVector2().ToScreenCoordinatePosition();
                    if (position.y >= AttackRangeY()) {
                        continue;
                    }
                }
                return controller;
            }
        }

        // The list is fetched again, so this pass sees whatever ZombieList returns now, not the
        // local reference from the first pass.
        allZombieControllerList = zombieManager.ZombieList();
        zombieControllerCount = allZombieControllerList.Count;
        for (int i = 0; i < zombieControllerCount; i++) {
            ZombieController controller = allZombieControllerList[i];
            if (controller.AttackImpossibleBecauseOfReservedDamage()) {
                if (AttackRangeY() >= 0) {
                    Vector2 position = controller.zombieTransform.position.ToVector2().ToScreenCoordinatePosition();
                    if (position.y >= AttackRangeY()) {
                        continue;
                    }
                }
                return controller;
            }
        }

        return null;
    }

    public HeroDataTableCharactersRecord ScriptDataRecord() {
        // The hero identifier enum is cast to int and used directly as the index into
        // heroDataWeapon.
        return BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)heroController.scriptData.identifier].data;
    }

    public static HeroDataTableCharactersRecord ScriptDataRecord(HeroScriptData.Identifier heroIdentifier) {
        return BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)heroIdentifier].data;
    }

    public static double GetDamageNormal(HeroScriptData.Identifier heroIdentifier) {
        double baseDamage = ScriptDataRecord(heroIdentifier).AttackDamage();
        return GetDamageNormal(baseDamage);
    }

    /// <summary>
    /// Turns the mantissa and exponent pair into a single total before applying the same multiplier
    /// chain.
    /// </summary>
    public static double GetDamageNormal(double amount, int exponent) {
        return GetDamageNormal(CurrencyHelper.GetExponentialCurrencyToTotal(amount, exponent));
    }

    /// <summary>
    /// Multiplies in order: lab bonus (percent), implant multiplier, skill bonus (percent), special
    /// ammo (x1.3) and the item bonus (a fraction added to 1). Example with base 100, lab 20,
    /// implant 1, skill 10, ammo left and no item gives 100 -&gt; 120 -&gt; 120 -&gt; 132 -&gt;
    /// 171.6. It only reads the ammo count; GenerateAttackInfo is what consumes a round.
    /// </summary>
    public static double GetDamageNormal(double baseDamage) {

        int a = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[0]; //파공증
        // The lab bonus is applied only when the first lab upgrade level is above zero.
        if (a > 0) {
            GNBDataTableLabRecord m = BlSingleton<GNBDataManager>.Instance.labData[0].data;
            baseDamage *= 1 + m.ValueFinal() / 100.0;
        }

        baseDamage *= BlSingleton<GameSaveDataManager>.Instance.gnb_implant.AttackMultiplier();
        baseDamage *= 1f + (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroAttackDamageMultiplier) / 100f;

        if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0) {
            double newSpecialAmmoDamage = baseDamage * 1.3f;
            // Keeps the special-ammo boost at least 1 for small values: base 2 gives 2.6, a gain
            // of only 0.6, so the result becomes 3.6.
            if (Math.Abs(newSpecialAmmoDamage - baseDamage) < 1) {
                newSpecialAmmoDamage += 1;
            }

            baseDamage = newSpecialAmmoDamage;
        }

        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage)) {
            // Unlike the percent skill value above, this value is added to 1 as a fraction, so 0.5
            // means +50 percent.
            double damageCandidate = baseDamage * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseAttackDamage));
            if (Math.Abs(damageCandidate - baseDamage) < 1) {
                damageCandidate += 1;
            }

            baseDamage = damageCandidate;
        }

        return baseDamage;
    }

    public double GetDamageNormal() {
        return GetDamageNormal(heroController.scriptData.identifier);
    }

    /// <summary>
    /// Starts from the full normal damage, then applies the crit lab bonus in percent, the implant
    /// critical-damage fraction and a random factor between the system table's min and max. If the
    /// total gain is under 1 (for example 2 becomes 2.4), 1 is added so a critical always reads
    /// higher than a normal hit.
    /// </summary>
    public double GetDamageCritical() {
        double baseDamage = GetDamageNormal();
        double outPut = baseDamage;

        int c = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel [2]; //크뎀증
        if (c > 0) {
            GNBDataTableLabRecord m = BlSingleton<GNBDataManager>.Instance.labData[2].data;
            outPut *= 1 + m.ValueFinal() / 100.0;
        }

        outPut *= 1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Critical_Damage);
        outPut *= UnityEngine.Random.Range((float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMin).value, (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMax).value);

        if (Math.Abs(baseDamage - outPut) < 1) {
            outPut += 1;
        }
        return outPut;
    }

    float GetKnockbackPower() {
        return 2.5f;
    }

    /// <summary>
    /// Rolls whether a hit passes through its target. Subclasses can turn it off with
    /// DoNotProcessPenetration.
    /// </summary>
    protected bool CheckPenetration(double targetTotalHealth) {
        if (DoNotProcessPenetration()) {
            return false;
        }

        float penetrationChance = heroController.scriptData.definitionRecord.penetration;
        penetrationChance += (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroPenetrationChance);

        // Amy's chance grows with the log of the normal damage left over after the target's
        // health. Math.Log gives NaN for a negative gap and negative infinity for zero, and both
        // are treated as no bonus. Example: damage 1000 on health 980 gives ln(20) of about 3.0,
        // which adds about 30.
        if (heroController.scriptData.identifier == HeroScriptData.Identifier.Amy) {
            //2차증가
            double multiply = Math.Log(GetDamageNormal() - targetTotalHealth);
            float temp;
            if (Double.IsNaN(multiply) || multiply < 0) {
                temp = 0;
            } else {
                temp = 10 * (float)multiply;
            }
            penetrationChance += temp;
        }

        // The chance is a percentage scaled onto a 10000-sided roll; 12.5 becomes a threshold of
        // 1250.
        if (BlRandomHelper.RollDice(10000) < penetrationChance * 100f) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sums the base critical chance, the lab bonus in percent, the implant probability (a fraction
    /// scaled by 100) and the skill bonus, then rolls the same way as CheckPenetration.
    /// </summary>
    bool CheckCriticalAttack(double targetTotalHealth) {
        float criticalChance = heroController.scriptData.definitionRecord.critical;

        int cha = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[1]; //치확증
        if (cha > 0) {
            GNBDataTableLabRecord m = BlSingleton<GNBDataManager>.Instance.labData[1].data;
            criticalChance += (float)m.ValueFinal();
        }

        criticalChance += (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Critical_Probability) * 100;
        criticalChance += (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroCriticalChance);

        // For Kurt, the log of the overkill gap is scaled by the record's CriticalMultiplier; NaN
        // or a negative log adds nothing, as in the Amy case.
        if (heroController.scriptData.identifier == HeroScriptData.Identifier.Kurt) {
            //2차증가
            double multiply = Math.Log(GetDamageNormal() - targetTotalHealth);
            float temp;
            if (Double.IsNaN(multiply) || multiply < 0 ) {
                temp = 0;
            } else {
                temp = heroController.scriptData.definitionRecord.CriticalMultiplier * (float)multiply;
            }
            criticalChance += temp;
        }

        if (BlRandomHelper.RollDice(10000) < criticalChance * 100f) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scales the hero's magazine size by one plus the board value for the three max-bullet item
    /// levels, then truncates. Example: 30 bullets with 0.25 gives 37.5, stored as 37. Ending any
    /// tapping attack afterwards is a subclass hook.
    /// </summary>
    public void BulletReload() {
        remainingBulletCount = (int)(heroController.scriptData.definitionRecord.bulletAmount * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(
            new HeroSkill.Type[] {
        HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3
    })));

        StopTappingAttack();
    }

    /// <summary>
    /// Clamps at zero, so calling it on an empty magazine leaves the count at 0 instead of going
    /// negative.
    /// </summary>
    public void BulletUsed() {
        remainingBulletCount--;
        if (remainingBulletCount < 0) {
            remainingBulletCount = 0;
        }
    }

    /// <summary>
    /// The critical check comes first, so a critical hit uses the critical style whatever its
    /// source. The red, 1 to 0.3 defaults apply only when neither source branch matches.
    /// </summary>
    public void GenerateDamageNumberEffect(EffectCapsule effectCapsule, int commandGroupIdentifier, float playTime, ZombieController zombieController, WeaponNewControllerAttackInfo attackInfo) {
        Color panelColor = Color.red;
        float beginScale = 1;
        float endScale = 0.3f;
        float moveSpeed = 2f;
        if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical) {
            panelColor = numberPanelColorArray[2];
            beginScale = 0.6f;
            endScale = beginScale;
            moveSpeed = 4f;
        } else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Auto) {
            panelColor = numberPanelColorArray[0];
            beginScale = 0.4f;
            endScale = beginScale;
            moveSpeed = 2f;
        } else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping) {
            panelColor = numberPanelColorArray[1];
            beginScale = 0.5f;
            endScale = beginScale;
            moveSpeed = 3f;
        }

        GenerateNumberPanel(effectCapsule, commandGroupIdentifier, playTime, EffectObjectTag(), heroController, zombieController, attackInfo.damage, beginScale, endScale, panelColor, moveSpeed);
    }

    /// <summary>
    /// Only tapping attacks can roll a critical; auto attacks always deal normal damage. Damage is
    /// computed before the ammo count is lowered, so the shot that spends the last special round
    /// still gets the 1.3 factor. Each call that finds ammo spends exactly one round and records
    /// one in the statistics.
    /// </summary>
    protected WeaponNewControllerAttackInfo GenerateAttackInfo(WeaponNewControllerAttackInfo.Source source, double targetTotalHealth) {
        WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Generate();

        attackInfo.attackSource = source;

        if (source == WeaponNewControllerAttackInfo.Source.Tapping && CheckCriticalAttack(targetTotalHealth)) {
            attackInfo.type = WeaponNewControllerAttackInfo.DamageType.Critical;
            attackInfo.damage = GetDamageCritical();
        } else {
            attackInfo.type = WeaponNewControllerAttackInfo.DamageType.Normal;
            attackInfo.damage = GetDamageNormal();
        }

        if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0) {
            attackInfo.specialAmmo = true;
            BlSingleton<GameSaveDataManager>.Instance.resource.ammo--;
            BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetUsedAmmo(1);
        }

        attackInfo.knockbackPower = GetKnockbackPower();

        // Works on the local struct copy, so the random offset ends up in the value returned to
        // the caller.
        attackInfo.RelocateRelativeHitPosition();

        // Amy's penetration count starts at the record minimum plus the whole-number part of the
        // overkill log, capped at the record maximum. Example: min 1, max 4, gap 20 gives ln of
        // about 3.0 and so 3, for min(4, 1 + 3) = 4. Other heroes keep the default of 5 set by
        // Generate.
        if (heroController.scriptData.identifier == HeroScriptData.Identifier.Amy) {
            int rnd1 = (int)(heroController.scriptData.definitionRecord.PenetrationTargetCountMin);
            int rnd2 = (int)(heroController.scriptData.definitionRecord.PenetrationTargetCountMax);
            //2차증가
            double multiply = Math.Log(GetDamageNormal() - targetTotalHealth);
            int temp = 0;
            if (Double.IsNaN(multiply) || multiply < 0) {
                temp = 0;
            } else {
                temp = (int)multiply;
            }
            int output = Math.Min(rnd2, rnd1 + temp);

            attackInfo.initialPenetrationCount = output; // 여기서 최대 관통량(초기값) 셋팅
            attackInfo.remainingPenetrationCount = output;
            }

        return attackInfo;
    }

    protected void GenerateEmptyCartridge() {
        GenerateEmptyCartridge(heroController.modelTransform);
    }

    protected Vector2 GetRandomHitPosition(float minX, float maxX, float minY, float maxY) {
        return BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
    }

    /// <summary>
    /// Runs only when the panel prefab is not yet registered. It registers an instantiated copy,
    /// then requests 100 instances and returns them all so the pool already holds them. Finally it
    /// deactivates the registered copy that serves as the template.
    /// </summary>
    public static void InitializeMemoryPool() {
        if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("ObbenorUI_SpriteStringPanel.prefab") == false) {
            GameObject prefab = (GameObject)GameObject.Instantiate((GameObject)BlResourcesLoader.Instance.Load("ObbenorUI_SpriteStringPanel.prefab"));

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, "ObbenorUI_SpriteStringPanel.prefab", true);

            List<GameObject> tempCandidateList = new List<GameObject>();
            for (int i = 100; i > 0; i--) {
                GameObject candidate = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(prefab);
                tempCandidateList.Add(candidate);
            }

            int tempCandidateCount = tempCandidateList.Count;
            for (int i = 0; i < tempCandidateCount; i++) {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(tempCandidateList[i]);
            }

            prefab.SetActive(false);
        }
    }

    //ParticleSystem에서 돌아온 gameObject는 Return해준다.(particleSystem에 stopAction은 OnStop으로 넘어갈 수 없다. loop가 항상true이므로)
    public void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target) {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(rootGameObjectOfParticleSystem);
    }

    /// <summary>
    /// Registers the casing template on first use: it is loaded from Resources, deactivated and
    /// added to the pool. Each call then takes an instance, moves it to the given transform,
    /// activates it and attaches a capsule action that watches its particle system and reports back
    /// to this controller.
    /// </summary>
    void GenerateEmptyCartridge(Transform transform) {
        if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("bullet01") == false) {
            GameObject cartridgePrefab = (GameObject)GameObject.Instantiate(Resources.Load("bullet01"), transform.position, Quaternion.identity);
            cartridgePrefab.SetActive(false);
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(cartridgePrefab, "bullet01", false);
        }

        GameObject generated = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("bullet01");
        generated.transform.position = transform.position;
        generated.SetActive(true);

        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate();
        effectCapsule.CommandAdd(0).AttachActionData<EffectCapsuleActionWatchParticleSystemPlayState>().Initialize(generated, this, generated.GetComponentInChildren<ParticleSystem>());
    }

    /// <summary>
    /// If the pool returns null, the pool is initialized and the request is repeated once. The
    /// panel sits just above the zombie's HP bar, because half the bar's height and half the
    /// panel's height are added to the bar's y. It drifts from the hero toward the zombie's side at
    /// a random tilt of up to 5 either way, times moveSpeed. Over playTime, opacity goes from 0.9
    /// to 0.1 and the scale from beginScale to endScale.
    /// </summary>
    public void GenerateNumberPanel(EffectCapsule effectCapsule, int commandGroupIdentifier, float playTime, string numberPanelObjectTag, HeroController heroController, ZombieController zombieController, double damage, float beginScale, float endScale, Color textColor, float moveSpeed) {
        GameObject generatedGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
        if (generatedGameObject == null) {
            InitializeMemoryPool();
            generatedGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
        }

        Vector2 initialDirection = (zombieController.zombieTransform.position.ToVector2() - heroController.PositionInMainCamera().ToVector2()).normalized;
        initialDirection = BlMath.RotatedDirectionVector(initialDirection, UnityEngine.Random.Range(-5f, 5f));

        BlUISpriteStringPanel tempPanel = generatedGameObject.GetComponent<BlUISpriteStringPanel>();
        tempPanel.color = textColor;
        tempPanel.spriteSortingLayer = "Hero Effect";
        tempPanel.spriteSortingOrder = 50;
        tempPanel.intervalBetweenSprites = BlVector2Helper.Create(-0.1f, 0);
        tempPanel.alignmentHorizontal = BlUISpriteStringPanel.AlignmentHorizontal.Center;
        tempPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(damage);
        tempPanel.tag = numberPanelObjectTag;
        tempPanel.panelTransform.localScale = BlVector2Helper.Create(beginScale, beginScale);
        tempPanel.panelTransform.position = BlVector2Helper.Create(
            zombieController.zombieTransform.position.x,
            zombieController.HPBar_Position().y + zombieController.HPBar_Height() / 2 + tempPanel.Height() / 2
        );
        tempPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(damage);

        //damage number
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveWithVelocity>(commandGroupIdentifier).Initialize(playTime,
            tempPanel.panelTransform,
            initialDirection * moveSpeed,
            zombieController.zombieTransform,
            BlVector2Helper.Create(0, 0.5f)
        );

        effectCapsule.CommandGenerator_Add<EffectCapsuleActionChangeOpacity>(commandGroupIdentifier).Initialize(playTime, tempPanel.panelTransform, 0.9f, 0.1f);
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionScaleTo>(commandGroupIdentifier).Initialize(playTime, tempPanel.panelTransform, BlVector2Helper.Create(beginScale, beginScale), BlVector2Helper.Create(endScale, endScale));

    }

    /// <summary>
    /// Takes back every number panel by prefab name and every weapon effect by EffectObjectTag,
    /// whether or not its capsule has finished.
    /// </summary>
    public void ReturnEffect() {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName("ObbenorUI_SpriteStringPanel.prefab");
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(EffectObjectTag());
    }
}

/// <summary>
/// A value type: each assignment or argument copies every field, so changing a copy never affects
/// the original.
/// </summary>
public struct WeaponNewControllerAttackInfo {
    public enum DamageType {
        Normal, Critical
    }

    public enum Source {
        Auto, Tapping
    }

    public Source attackSource;
    public DamageType type;
    public int initialPenetrationCount;
    public int remainingPenetrationCount;
    public double damage;
    public float knockbackPower;
    public Vector2 relativeHitPosition;
    public bool penetration;
    public bool specialAmmo;

    /// <summary>
    /// Default penetration budget for every attack; GenerateAttackInfo replaces it only for Amy.
    /// </summary>
    static int InitialPenetrationCount = 5;

    /// <summary>
    /// Sets remainingPenetrationCount equal to initialPenetrationCount, so penetration starts at
    /// its full budget.
    /// </summary>
    public static WeaponNewControllerAttackInfo Generate() {
        WeaponNewControllerAttackInfo result = new WeaponNewControllerAttackInfo();

        result.attackSource = Source.Auto;
        result.type = DamageType.Normal;
        result.initialPenetrationCount = InitialPenetrationCount;
        result.remainingPenetrationCount = result.initialPenetrationCount;
        result.penetration = false;
        result.damage = 0;
        result.knockbackPower = 0;
        result.relativeHitPosition = Vector2.zero;
        result.specialAmmo = false;
    
        return result;
    }

    /// <summary>
    /// Plain struct assignment. Every field is a value type, so the result is fully independent of
    /// the original.
    /// </summary>
    public static WeaponNewControllerAttackInfo Duplicate(WeaponNewControllerAttackInfo attackInfoOriginal) {
        WeaponNewControllerAttackInfo result = attackInfoOriginal;
        return result;
    }


    //관통사격시 재배치용
    public void RelocateRelativeHitPosition() {
        // Picks a new offset within plus or minus 0.2 on each axis. As a struct method, it changes
        // only the copy it is called on.
        relativeHitPosition = new Vector2(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f));
    }
}
