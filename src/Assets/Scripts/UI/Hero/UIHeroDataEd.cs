/*
 * Formats the Ed hero's weapon and skill stats as colored rich-text lines appended to a
 * caller-supplied StringBuilder, one line per method. Base values come from
 * HeroDataTableDefinition, and some are adjusted by skill-board or implant bonuses. Each method
 * appends its text and ends the line but never clears the builder, so the caller decides the order
 * and when to reset it.
 */
using UnityEngine;
using System;
using System.Text;

public class UIHeroDataEd : UIHeroDataTextInterface
{
    public override void RefreshAttackRateText(StringBuilder strBuilder)
    {
        // Shows the auto-fire and tapping intervals as a range with at most one decimal, so 0.5
        // and 1.0 print as "0.5 ~ 1".
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.#} ~ {2:0.#} {3}</color>", BlSingleton<StringDataTable>.Instance.Get("her021"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Ed).attackIntervalAutoFire, BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Ed).attackIntervalTapping, BlSingleton<StringDataTable>.Instance.Get("her022"));
        strBuilder.AppendLine();
    }

    public override void RefreshMagazineSizeText(StringBuilder strBuilder)
    {
        // The bonus for the three magazine-size skill levels scales the base count, and the int
        // cast truncates the product: 30 bullets with a 0.25 bonus give 37.5, shown as 37.
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her025"), (int)((double)BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Ed).bulletAmount * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3))));
        strBuilder.AppendLine();
    }

    public override void RefreshReloadTime(StringBuilder strBuilder)
    {
        // A rate of 0.25 turns a 2-second base reload into 2 * (1 - 0.25) = 1.5.
        float decreaseReloadTimeRate = (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her026"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Ed).reloadingTime * (1f - decreaseReloadTimeRate), BlSingleton<StringDataTable>.Instance.Get("her022"));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        // The duration grows by the Ed implant value: a 10-second play time with 0.5 gives 15.
        float time = HeroSkill.SkillPlayTime(HeroScriptData.Identifier.Ed) * (1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Ed));
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her034"), time, string.Format("<color=#ffA000>+{0:0.00}</color>", heroSkillData.value));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        // The next-level value gets two decimals and a percent sign, so 1.5 becomes "+1.50%",
        // unlike the current-level line, which has no percent sign.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>+{0:0.00}%</color> ", heroSkillData.value));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her040"), HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Ed), BlSingleton<StringDataTable>.Instance.Get("her041"));
        strBuilder.AppendLine();
    }
}
