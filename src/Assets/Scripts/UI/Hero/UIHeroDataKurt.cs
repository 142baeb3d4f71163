/*
 * Formats the Kurt hero's weapon and skill stats as rich-text lines appended to a shared
 * StringBuilder, in the same shape as the other hero text providers. Magazine size and reload time
 * show fixed localized strings instead of computed numbers. Attack interval, skill duration and
 * cooldown come from the hero tables and skill helpers.
 */
using UnityEngine;
using System.Text;

public class UIHeroDataKurt : UIHeroDataTextInterface
{
    public override void RefreshAttackRateText(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.#} ~ {2:0.#} {3}</color>", BlSingleton<StringDataTable>.Instance.Get("her021"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Kurt).attackIntervalAutoFire, BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Kurt).attackIntervalTapping, BlSingleton<StringDataTable>.Instance.Get("her022"));
        strBuilder.AppendLine();
    }

    public override void RefreshMagazineSizeText(StringBuilder strBuilder)
    {
        // No bullet count is computed; the value cell is whatever text is stored under "her036".
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her025"), BlSingleton<StringDataTable>.Instance.Get("her036"));
        strBuilder.AppendLine();
    }

    public override void RefreshReloadTime(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her026"), BlSingleton<StringDataTable>.Instance.Get("her037"));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        // Uses the same duration rule as the other heroes, scaled by the Kurt implant category and
        // printed through the "her033" template, which receives the duration as argument 0 and the
        // colored bonus as argument 1.
        float time = HeroSkill.SkillPlayTime(HeroScriptData.Identifier.Kurt) * (1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Kurt));
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her033"), time, string.Format("<color=#ffA000>+{0:0.00}</color>", heroSkillData.value));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>+{0:0.00}%</color> ", heroSkillData.value));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
    {
        // The cooldown total is printed as returned, with no format specifier, followed by the
        // localized unit.
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her040"), HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Kurt), BlSingleton<StringDataTable>.Instance.Get("her041"));
        strBuilder.AppendLine();
    }
}
