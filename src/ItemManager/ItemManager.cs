/*
 * Applies purchased item buffs to the hero and keeps them in save data. InitialDataArray builds
 * settings from SystemDataTable for each item type from Item_IncreaseMaxBullet_Level1 up to type
 * value 14, indexed by type minus the first value. Activate shows the item's icon, adds its effect
 * to HeroSkillEffectBoard as either permanent or timed, and records it in usingItem. After a load,
 * Start restores the effects from that record and ActivateItemIconFromSaveData restores the icons
 * with their saved remaining times.
 */
using UnityEngine;

public class ItemManager : BlSingleton<ItemManager> {
    /// <summary>
    /// Per-item settings: icon ID, duration, effect value, whether the effect never expires, and a
    /// flag passed through to the save record.
    /// </summary>
    struct InitialData {
        public int iconIdentifier;
        public double duration;
        public double value;
        public bool infinity;
        public bool awakenDuration;

        public InitialData(int iconIdentifier, double duration, double value, bool infinity, bool awakenDuration) {
            this.iconIdentifier = iconIdentifier;
            this.duration = duration;
            this.value = value;
            this.infinity = infinity;
            this.awakenDuration = awakenDuration;
        }
    }

    int ValidTypeIndexMin() {return (int)HeroSkill.Type.Item_IncreaseMaxBullet_Level1;}
    /// <summary>
    /// Types index the array as type minus ValidTypeIndexMin, so this range must match the ten
    /// entries built by InitialDataArray.
    /// </summary>
    int ValidTypeIndexMax() {return 14;}
    
    public void CallAwake() {

    }

	public void Start () {
        ActivateItemEffectFromSaveData();
    }

    /// <summary>
    /// Rebuilt on every call, so each activation reads the current table values.
    /// </summary>
    InitialData[] InitialDataArray() {
        // Entries without infinity carry a duration. The auto-tapping value is inverted: a table
        // value of 4 gives 0.25. The awaken flag is true only when the warp duration, cut to int,
        // is nonzero, so 0.5 gives false. The last entry's duration is its table value times 60,
        // so 30 becomes 1800.
        InitialData[] list = {
            new InitialData(5,
                            0.0,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_Value).value,
                            true,
                            false),
                            
            new InitialData(6,
                            0.0,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_Value).value,
                            true,
                            false),
                            
            new InitialData(7,
                            0.0,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value,
                            true,
                            false),
                            
            new InitialData(8,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Duration).value,
                           1.0 / BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Value).value,
                           false,
                           false),
                            
            new InitialData(9,
                            0.0,
                           BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_DecreaseReloadTime_Value).value,
                           true,
                           false),

            new InitialData(10,
                            0.0,
                           BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseOfflineEnzyme_Value).value,
                           true,
                           false),
                            
            new InitialData(11,
                            0.0,
                           BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseGoldMining_Value).value,
                           true,
                           false),

            new InitialData(12,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Duration).value,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Value).value,
                            false,
                            false),

            new InitialData(13,
                            0.0,
                            0.0,
                           true, 
                           ((int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpDuration).value == 0 ? false : true)),
                                                        

            new InitialData(14,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffDuration).value * 60.0,
                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffMultiplier).value,
                           false,
                           true)

        };

        return list;
    }
    
    public void Activate(HeroSkill.Type itemType) {
        InitialData[] skillInitialData = InitialDataArray();
        
        switch (itemType) {
            case HeroSkill.Type.Item_IncreaseMaxBullet_Level1:
            case HeroSkill.Type.Item_IncreaseMaxBullet_Level2:
            case HeroSkill.Type.Item_IncreaseMaxBullet_Level3: {
                // Activating any max-bullet level first removes the icons, effects and saved
                // records of all three levels, so only the new level remains. Other types skip
                // this cleanup.
                for (int i = (int)HeroSkill.Type.Item_IncreaseMaxBullet_Level1; i <= (int)HeroSkill.Type.Item_IncreaseMaxBullet_Level3; i++) {
                    TZSceneHelper.Scene().skillIconManager.Disappear((HeroSkill.Type)i);
                    BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Remove((HeroSkill.Type)i);
                    BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Remove(i);
                }


                break;
            }
        }  

        // Types outside the range stop here, after any cleanup, without adding anything.
        if ((int)itemType < ValidTypeIndexMin() || (int)itemType > ValidTypeIndexMax()) {
            return;
        }

        // Level1 maps to index 0 and each later type to the next entry.
        InitialData value = skillInitialData[(int)(itemType - ValidTypeIndexMin())];

        TZSceneHelper.Scene().skillIconManager.Add(itemType, value.iconIdentifier, (float)value.duration, value.infinity);
        // Infinite items get a permanent effect; the others run for their duration.
        if (value.infinity) {
            BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.AddInfinityEffect(itemType, value.value);
        } else {
            BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(itemType, (float)value.duration, value.value);
        }
				
    
        // This record is what both restore methods read after a reload.
        BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Add((int)itemType, value.infinity, value.value, (float)value.duration, value.awakenDuration) ;
    }

    /// <summary>
    /// Restores effects only. Timed items resume with their saved remaining time, not their full
    /// duration.
    /// </summary>
    public void ActivateItemEffectFromSaveData() {
        System.Collections.Generic.List<GameSaveDataGNBItemShopUsingItemRecord> itemList = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.GetList();
        for (int index = 0, count = itemList.Count; index < count; index++) {
            GameSaveDataGNBItemShopUsingItemRecord item = itemList[index];
            if (item.infinity) {
                BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.AddInfinityEffect((HeroSkill.Type)item.identifier, item.value);
            } else {
                BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add((HeroSkill.Type)item.identifier, (float)item.remainingTime, item.value);
            }
        }
    }

    public void ActivateItemIconFromSaveData() {
        InitialData[] skillInitialData = InitialDataArray();

        System.Collections.Generic.List<GameSaveDataGNBItemShopUsingItemRecord> itemList = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.GetList();
        for (int index = 0, count = itemList.Count; index < count; index++) {
            GameSaveDataGNBItemShopUsingItemRecord item = itemList[index];
            // The icon ID comes from the current tables, while the total and remaining times come
            // from the save record.
            InitialData value = skillInitialData[item.identifier - ValidTypeIndexMin()];
			TZSceneHelper.Scene().skillIconManager.Add((HeroSkill.Type)item.identifier, value.iconIdentifier, (float)item.totalPlayTime, item.infinity);
            TZSceneHelper.Scene().skillIconManager.SetRemainingTime((HeroSkill.Type)item.identifier, (float)item.remainingTime);
        }
    }
}
