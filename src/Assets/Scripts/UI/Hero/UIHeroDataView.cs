/*
 * Drives the hero detail panel: SetHeroType stores the hero and its weapon and skill records,
 * updates the portrait, then rebuilds the name, weapon and skill texts. Hero-specific lines are
 * delegated to the UIHeroDataTextInterface entry at hero identifier minus one, so that serialized
 * array must list heroes in identifier order starting from identifier 1. All text is built in one
 * reused StringBuilder that each refresh clears before writing, so providers only append to it.
 * The upgrade button and the level-up effects are set through separate public calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIHeroDataView : MonoBehaviour
{
    [SerializeField]
    UIImageList m_heroImage;
    [SerializeField]
    Text m_heroNameText;
    [SerializeField]
    Text m_heroLevelText;
    [SerializeField]
    Text m_heroDataText;

    [SerializeField]
    UIImageList m_heroSkillImage;
    [SerializeField]
    Text m_heroSkillNameText;
    [SerializeField]
    Text m_heroSkillDataText;

    [SerializeField]
    UIDoubleTextButton m_button;

    [SerializeField]
    UIHeroLevelUpEffect m_weaponLevelUpEffect;
    [SerializeField]
    UIHeroLevelUpEffect m_skillLevelUpEffect;

    /// <summary>
    /// One entry per hero, indexed by (int)hero type - 1; a wrong order shows another hero's stats,
    /// and a missing entry throws an index error.
    /// </summary>
    [SerializeField]
    UIHeroDataTextInterface[] m_heroTextData;

    HeroScriptData.Identifier m_heroType;
    HeroDataTableCharactersRecord m_heroCharacterData;
    HeroDataTableSkillRecord m_heroSkillData;

    StringBuilder m_strBuilder = new StringBuilder();
    /// <summary>
    /// Dark gray tint applied to the portrait of a hero not yet opened.
    /// </summary>
    Color m_disableColor = new Color(0.3f, 0.3f, 0.3f, 1f);

    public void SetHeroType(HeroScriptData.Identifier heroType, HeroDataTableCharactersRecord heroData, HeroDataTableSkillRecord heroSkillData)
    {
        m_heroType = heroType;
        m_heroCharacterData = heroData;
        m_heroSkillData = heroSkillData;
        int heroIndex = (int)m_heroType;
        SetHeroImage(heroIndex);
        RefreshAllText();
    }

    public void SetHeroImage(int heroIndex)
    {
        // The portrait list is zero-based while hero identifiers start at 1, but the opened flags
        // below are read with the identifier itself.
        m_heroImage.SetImage(heroIndex - 1, false, 1f);
        // Stopping both effects keeps a level-up animation started for the previously shown hero
        // from running on the new one.
        m_weaponLevelUpEffect.StopEffect();
        m_skillLevelUpEffect.StopEffect();
        if ((bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroIndex] == false)
        {
            m_heroImage.image.color = m_disableColor;
        }
        else
        {
            m_heroImage.image.color = Color.white;
        }
    }

    public void SetButtonImage(UIHeroLayer.UpgradeState state)
    {
        m_button.UIButton.interactable = true;
        // The state's integer value selects both the sprite and the label key: state 1 uses image
        // 1 and the text under "her029".
        m_button.ImageList.SetImage((int)state, false, 1f);
        m_button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(string.Format("her{0:000}", (int)state + 28)));
    }

    public void SetDisableButtonImage()
    {
        m_button.UIButton.interactable = false;
        // Image index 3 is fixed for the disabled look, whatever the last upgrade state was.
        m_button.ImageList.SetImage(3, false, 1f);
    }

    public void SetDisableButtonImageWithDoneUpgrade()
    {
        SetDisableButtonImage();
        // After disabling the button, shows a cost of "0" next to the "her028" label.
        m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, "0");
        m_button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("her028"));
    }

    public void PlayWeaponLevelUpEffect()
    {
        m_weaponLevelUpEffect.PlayLevelUpEffect(m_heroType, 0.5f);
    }

    public void PlaySkillLevelUpEffect()
    {
        m_skillLevelUpEffect.PlayLevelUpEffect(m_heroType, 0.5f);
    }

    public void RefreshAllText()
    {
        RefreshHeroNameText();
        RefreshWeaponInfo();
        RefreshSkillInfo();
    }

    public void RefreshWeaponInfo()
    {
        RefreshHeroLevelText();
        RefreshHeroDataText();
    }

    public void RefreshWeaponInfo(HeroDataTableCharactersRecord weaponInfo)
    {
        // Replaces the stored weapon record before redrawing; the parameterless overload redraws
        // from the record already held.
        m_heroCharacterData = weaponInfo;
        RefreshWeaponInfo();
    }

    public void RefreshSkillInfo()
    {
        RefreshHeroSkillNameText();
        RefreshHeroSkillDataText();
    }

    public void RefreshSkillInfo(HeroDataTableSkillRecord skillInfo)
    {
        m_heroSkillData = skillInfo;
        RefreshSkillInfo();
    }

    public void RefreshButtonCurrency(double amountEnzyme, int exponentEnzyme)
    {
        // Takes a value already split into mantissa and exponent; the overload below passes the
        // total and leaves the split to ExpMarkDataTable.
        m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(amountEnzyme, exponentEnzyme));
    }

    public void RefreshButtonCurrency(double totalEnzyme)
    {
        m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(totalEnzyme));
    }

    void RefreshHeroNameText()
    {
        m_strBuilder.Length = 0;
        // The name key is the identifier plus 1 in three digits: identifier 1 reads "her002".
        string key = string.Format("her{0:000}", (int)m_heroType + 1);
        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(key));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, m_strBuilder);
        m_heroNameText.text = m_strBuilder.ToString();
    }

    void RefreshHeroLevelText()
    {
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("Lv.<color=#1396E6FF>{0:0}</color>", m_heroCharacterData.level);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, m_strBuilder);
        m_heroLevelText.text = m_strBuilder.ToString();
    }

    void RefreshHeroDataText()
    {
        // Starts equal to the current level, and the next-level line uses level + 1 only while
        // below the table's maximum, so a maxed hero shows just its current damage.
        int nextLevel = m_heroCharacterData.level;

        m_strBuilder.Length = 0;

        // 데미지
        double baseValue;
        int exponent;
        // Damage is computed from the record's relative damage and exponent, then split into a
        // base and an exponent so ExpMarkDataTable can print it with its exponent mark.
        double damage = WeaponNewController.GetDamageNormal((double)m_heroCharacterData.attackRelativeDamage, m_heroCharacterData.attackExponent);
        CurrencyHelper.GetTotalCurrencyToExponential(damage, out baseValue, out exponent);
        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her019"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent));
        m_strBuilder.AppendLine();

        if (nextLevel < BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel(m_heroType))
        {
            HeroDataTableCharactersRecord nextLevelRecord = BlSingleton<HeroDataTableCharacters>.Instance.Get(m_heroType, nextLevel + 1);
            damage = WeaponNewController.GetDamageNormal((double)nextLevelRecord.attackRelativeDamage, nextLevelRecord.attackExponent);
            CurrencyHelper.GetTotalCurrencyToExponential(damage, out baseValue, out exponent);
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(baseValue, exponent)));
            m_strBuilder.AppendLine();
        }
        // The attack interval line comes from the hero's text provider and sits between the damage
        // lines and the critical rate.
        m_heroTextData[(int)m_heroType - 1].RefreshAttackRateText(m_strBuilder);

        // 치명타
        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.##}%</color>", BlSingleton<StringDataTable>.Instance.Get("her023"), BlSingleton<HeroDataTableDefinition>.Instance.Get(m_heroType).critical);
        m_strBuilder.AppendLine();
        // 관통
        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.##}%</color>", BlSingleton<StringDataTable>.Instance.Get("her024"), BlSingleton<HeroDataTableDefinition>.Instance.Get(m_heroType).penetration);
        m_strBuilder.AppendLine();

        // The magazine and reload lines come last, then the whole block gets one font size.
        m_heroTextData[(int)m_heroType - 1].RefreshMagazineSizeText(m_strBuilder);
        m_heroTextData[(int)m_heroType - 1].RefreshReloadTime(m_strBuilder);

        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);
        m_heroDataText.text = m_strBuilder.ToString();
    }

    void RefreshHeroSkillNameText()
    {
        m_strBuilder.Length = 0;
        m_heroSkillImage.SetImage((int)m_heroType - 1, false, 1f);
        m_strBuilder.AppendFormat("<color=#8E8E73FF>Lv.</color><color=#1396E6FF>{0:0}</color> ", m_heroSkillData.level);
        // The skill name key is the identifier plus 13: identifier 1 reads "her014".
        string key = string.Format("her{0:000}", (int)m_heroType + 13);
        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(key));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, m_strBuilder);
        m_heroSkillNameText.text = m_strBuilder.ToString();
    }

    void RefreshHeroSkillDataText()
    {
        m_strBuilder.Length = 0;

        m_heroTextData[(int)m_heroType - 1].RefreshSkillAbilityText(m_strBuilder, m_heroSkillData);
        // The next skill level is shown only below the skill table's maximum, while the cooldown
        // line is appended in both cases.
        if (m_heroSkillData.level < BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel(m_heroType))
        {
            HeroDataTableSkillRecord nextSkill = BlSingleton<HeroDataTableSkill>.Instance.Get(m_heroType, m_heroSkillData.level + 1);
            m_heroTextData[(int)m_heroType - 1].RefreshSkillNextAbilityText(m_strBuilder, nextSkill);
        }
        m_heroTextData[(int)m_heroType - 1].RefreshSkillCoolTimeText(m_strBuilder);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);
        m_heroSkillDataText.text = m_strBuilder.ToString();
    }
}
