/*
 * Builds the Larry hero's info text by appending localized lines to a StringBuilder the caller
 * passes in. Its stat lines read live values from the hero definition table and apply item effects
 * from the skill effect board. The skill texts take the current wave's minimum enzyme reward,
 * raise it by the skill record's value and print it in exponent notation. Because of this they
 * dereference the scene's zombie and wave managers whenever they are called.
 */
using UnityEngine;
using System;
using System.Text;

public class UIHeroDataLarry : UIHeroDataTextInterface
{
    public override void RefreshAttackRateText(StringBuilder strBuilder)
    {
        // The auto-fire and tapping intervals are shown as a range with up to one and up to two
        // decimals, so 0.5 and 0.25 print as 0.5 ~ 0.25.
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.#} ~ {2:0.##} {3}</color>", BlSingleton<StringDataTable>.Instance.Get("her021"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).attackIntervalAutoFire, BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).attackIntervalTapping, BlSingleton<StringDataTable>.Instance.Get("her022"));
        strBuilder.AppendLine();
    }

    public override void RefreshMagazineSizeText(StringBuilder strBuilder)
    {
        // 장탄수
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her025"), (int)((double)BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).bulletAmount * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3))));
        strBuilder.AppendLine();
    }

    public override void RefreshReloadTime(StringBuilder strBuilder)
    {
        // 재장전
        float decreaseReloadTimeRate = (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
        // The reload rate shortens the table time proportionally, so 2 seconds with a 0.25 rate
        // shows 1.5.
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her026"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).reloadingTime * (1f - decreaseReloadTimeRate), BlSingleton<StringDataTable>.Instance.Get("her022"));
        strBuilder.AppendLine();
        // A second line reports the delay before the first tapping attack, using its own format
        // string.
        strBuilder.AppendFormat("{0}", string.Format(BlSingleton<StringDataTable>.Instance.Get("her038"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).delayTimeForFirstTappingAttack));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        ZombieWaveManagerController w = TZSceneHelper.Scene().ZombieManager_Get().waveManager;
        // The reward is expanded from base and exponent to a plain total so the skill value can
        // scale it as a fraction. For example, a value of 0.5 gives 1.5 times the reward.
        double rewardEnzymeValue = CurrencyHelper.GetExponentialCurrencyToTotal((double)w.minimumRewardEnzymeValue, w.minimumRewardExponent);
        rewardEnzymeValue *= 1 + heroSkillData.value;
        double baseValue = 0;
        int exponent = 0;
        CurrencyHelper.GetTotalCurrencyToExponential(rewardEnzymeValue, out baseValue, out exponent);
        float time = HeroSkill.SkillPlayTime(HeroScriptData.Identifier.Larry);
        // Argument 0 is the skill's play time and argument 1 is the colored reward, so the format
        // string must reference both.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her035"), time, string.Format("<color=#ffA000>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent)));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        ZombieWaveManagerController w = TZSceneHelper.Scene().ZombieManager_Get().waveManager;
        double rewardEnzymeValue = CurrencyHelper.GetExponentialCurrencyToTotal((double)w.minimumRewardEnzymeValue, w.minimumRewardExponent);
        rewardEnzymeValue *= 1 + heroSkillData.value;
        double baseValue = 0;
        int exponent = 0;
        CurrencyHelper.GetTotalCurrencyToExponential(rewardEnzymeValue, out baseValue, out exponent);
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent)));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her040"), HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Larry), BlSingleton<StringDataTable>.Instance.Get("her041"));
        strBuilder.AppendLine();
    }
}
