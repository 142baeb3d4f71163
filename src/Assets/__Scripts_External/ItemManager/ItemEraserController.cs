/*
 * A timed item that, once started, hits every eligible zombie with a critical blow equal to its
 * current health and then removes itself. SetEraserData passes in UI item data, which is disabled
 * while the effect runs and enabled again when it ends. OnUpdate counts remainingItemPlayTime down
 * from itemPlayTime. Damage is applied once, after more than damageTime has passed, and the game
 * object is destroyed when the time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEraserController : BlMonoBehaviourObject {
    /// <summary>
    /// Total lifetime of the effect in seconds, counted from StartEraser.
    /// </summary>
    private float itemPlayTime = 1.5f;
    /// <summary>
    /// Seconds that must pass after start before damage is dealt.
    /// </summary>
    private float damageTime = 0.3f;
    
    private float remainingItemPlayTime;

    private bool damageApplied;

    private UIItemData eraserDataInfo;
    private bool bStart;

    private string TargetEffectNormalPrefabName() {return "Damage_general.prefab";}
    
    protected virtual string EffectObjectTag() {return "HeroWeaponEffect";}

	protected override void OnStart() {
        remainingItemPlayTime = itemPlayTime;
    }
	
	protected override void OnUpdate () {
        // OnStart only resets the timer; nothing counts down until StartEraser sets bStart.
        if(!bStart) return;

        remainingItemPlayTime -= Time.deltaTime;

        // The absolute difference is the elapsed time. With 1.5 and 0.3, damage fires on the first
        // frame where remaining drops below 1.2, and damageApplied keeps it from firing again.
        if (!damageApplied && System.Math.Abs(remainingItemPlayTime - itemPlayTime) > damageTime) {
            damageApplied = true;
            ApplyDamage();
        }

        // Checked after the damage step, so even one long frame that passes both limits still
        // deals damage before the object is destroyed.
        if (remainingItemPlayTime < 0f) {
            if (eraserDataInfo != null) {
                eraserDataInfo.IsEnable = true;
            }

            Destroy(gameObject);
        }
    }



    void ApplyDamage() {
        // 몬스터 데미지 준다.
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()))
		{
			GameObject obj = (GameObject)Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));
			obj.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(obj, TargetEffectNormalPrefabName(), false);
		}

       ScenePlayManager scene = TZSceneHelper.Scene();

       ZombieManager zombieManager = scene.ZombieManager_Get();
       WeaponNewControllerAttackInfo at = WeaponNewControllerAttackInfo.Generate();
       // Jason's weapon supplies the event handlers; the cast in the loop requires it to be a
       // WeaponNewMachinegunController.
       WeaponNewController weapon = scene.HeroManager_Get().Hero(HeroScriptData.Identifier.Jason).weaponNew;
       GameObject effectObject      = null;

       //크리티컬로 무기를 세팅한다.
       at.type = WeaponNewControllerAttackInfo.DamageType.Critical;
        // knockbackPower: 피격시 공격받는 거리를 결정
        at.knockbackPower = 2.5f;
        
       List<ZombieController> zombieList = zombieManager.ZombieList();
       for (int i = 0, count = zombieList.Count; i < count; i++) {
            ZombieController zombie = zombieList[i];
            if (zombie.AttackPossibleEraser()) {
                EffectCapsule effect = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(new EffectCapsule.SystemEventHandler(((WeaponNewMachinegunController)weapon).EffectCapsuleSystemEventHandler));
                // Damage equals the zombie's current health, so a single hit matches everything it
                // has left.
                at.damage = zombie.health;
                effect.UserData(new object[] { at });
                // Each zombie draws its own effect object from the pool, tagged through the
                // overridable EffectObjectTag.
                effectObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
                effectObject.tag = EffectObjectTag();
                effectObject.SetActive(true);
                // Stage 0 triggers the zombie's hit handler, attaches the effect at the hit
                // position, blends the sprite's alpha from 0 to 0.5 over 1 and shows the damage
                // number. Stage 1 passes the effect object and zombie to the weapon's handler.
                effect.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombie, new EffectCapsuleEventData.EventHandler(zombie.EffectCapsuleHeroEffectEventHandler), 3, new object[] { at });
                effect.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(effectObject.transform, zombie.zombieTransform, at.relativeHitPosition);
                effect.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(1f, zombie.zombieTransform, zombie.GetComponentInChildren<SpriteRenderer>(), BlColorHelper.Create(1f, 1f, 1f, 0f), BlColorHelper.Create(1f, 1f, 1f, 0.5f));
                weapon.GenerateDamageNumberEffect(effect, 0, 1.0f, zombie, at);
                effect.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(weapon, new EffectCapsuleEventData.EventHandler(weapon.EffectCapsuleEventHandler), 2, new object[] { effectObject, zombie });
            }
        }
    }

    public void SetEraserData(UIItemData eraserData) {
        eraserDataInfo = eraserData;
    }

   /// <summary>
   /// Calling this again restarts the countdown and disables the UI item again.
   /// </summary>
   public void StartEraser() {
        if (eraserDataInfo != null) {
            eraserDataInfo.IsEnable = false;
        }

        remainingItemPlayTime = itemPlayTime;
        bStart  = true;
    }
}
