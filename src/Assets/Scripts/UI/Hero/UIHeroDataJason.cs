/*
 * Builds the Jason hero's info text by appending one localized line per stat to a StringBuilder
 * the caller passes in. Attack rate, magazine size and reload time print only fixed table strings.
 * The two skill texts scale Jason's normal weapon damage by the skill record's value and print it
 * in the game's exponent notation. Each method ends its entry with AppendLine, so a caller can
 * chain them into one block.
 */
using UnityEngine;
using System.Text;

public class UIHeroDataJason : UIHeroDataTextInterface
{
    public override void RefreshAttackRateText(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her021"), BlSingleton<StringDataTable>.Instance.Get("her039"));
        strBuilder.AppendLine();
    }

    public override void RefreshMagazineSizeText(StringBuilder strBuilder)
    {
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
        // Skill damage is the normal weapon damage times the record's multiplier. For example, 200
        // damage with a value of 1.5 gives 300, which is then split into a base and an exponent
        // for display.
        double damage = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
        damage *= heroSkillData.value;

        double baseValue;
        int exponent;
        CurrencyHelper.GetTotalCurrencyToExponential(damage, out baseValue, out exponent);
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her031"), string.Format("<color=#ffA000>{0}</color> ", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent)));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
    {
        double damage = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
        damage *= heroSkillData.value;

        double baseValue;
        int exponent;
        CurrencyHelper.GetTotalCurrencyToExponential(damage, out baseValue, out exponent);
        // This is the same damage as the current ability, but it goes into a different format
        // string with a different color and leading padding.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>{0}</color> ", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent)));
        strBuilder.AppendLine();
    }

    public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
    {
        strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>", BlSingleton<StringDataTable>.Instance.Get("her040"), HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Jason), BlSingleton<StringDataTable>.Instance.Get("her041"));
        strBuilder.AppendLine();
    }
}
