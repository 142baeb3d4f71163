/*
 * Upgrade cell for a hero's skill. The base cell supplies the hero type and level. This cell loads
 * the level from, and saves it to, the saved skill-level array, and reads the current skill value
 * and the next level's discounted cost from the skill table. On each level-up it records
 * statistics and spent currency, and it writes the skill name and a description built from the
 * current value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIHeroesSkillCell : UIHeroesEnforceCell
{
    protected override void OnLevelUp()
    {
        // Logs one skill level-up, plus the currently held required totals as the enzyme and gold
        // spent.
        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(m_heroType, 1.0);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedSkillEnzyme(m_heroType, m_requireEnzymeTotal);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedSkillGold(m_heroType, m_requireGoldTotal);
    }

    protected override void GetData(HeroScriptData.Identifier heroType, int level)
    {
        HeroDataTableSkillRecord recordData = BlSingleton<HeroDataTableSkill>.Instance.Get(heroType, level);
        // The skill value is stored directly as the total; unlike the weapon cell, it has no
        // mantissa and exponent.
        this.m_abilityPowerTotal = recordData.value;

        // The displayed costs are those of the next level, so they are read only below the maximum
        // level.
        if (level < m_abilityMaxLevel)
        {

            //다음 레벨 업 데이터
            recordData = BlSingleton<HeroDataTableSkill>.Instance.Get(heroType, level + 1);
            this.m_requireGoldAmount = recordData.requiredGoldAmount;
            this.m_requireGoldExponent = recordData.requiredGoldExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireGoldTotal, this.m_requireGoldAmount, this.m_requireGoldExponent);
            this.m_requireEnzymeAmount = recordData.requiredEnzymeAmount;
            this.m_requireEnzymeExponent = recordData.requiredEnzymeExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireEnzymeTotal, this.m_requireEnzymeAmount, this.m_requireEnzymeExponent);

            // Uses the same implant category as hero unlocking. An implant value of 0.1 turns a
            // total of 500 into 450.
            double discount = 1.0 - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Cost_HeroUnlock);

            this.m_requireGoldTotal *= discount;
            this.m_requireEnzymeTotal *= discount;

            //재조합
            CurrencyHelper.GetTotalCurrencyToExponential(this.m_requireGoldTotal, out this.m_requireGoldAmount, out this.m_requireGoldExponent);
            // Splits the discounted totals back into mantissa and exponent for display.
            CurrencyHelper.GetTotalCurrencyToExponential(this.m_requireEnzymeTotal, out this.m_requireEnzymeAmount, out this.m_requireEnzymeExponent);
        }
        else	//최대 레벨
        {
            // At the maximum level every cost is zero.
            this.m_requireGoldAmount = 0.0;
            this.m_requireGoldExponent = 0;
            this.m_requireGoldTotal = 0.0;

            this.m_requireEnzymeAmount = 0.0;
            this.m_requireEnzymeExponent = 0;
            this.m_requireEnzymeTotal = 0.0;
        }
    }
    protected override void SaveLevel()
    {
        // Save and load both index the saved skill-level array by the hero's enum value.
        BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_heroType] = m_abilityLevel;
    }
    protected override void LoadLevel()
    {
        m_abilityLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_heroType];
        // The maximum comes from the skill table, not from the save data.
        m_abilityMaxLevel = BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel(m_heroType);
    }
    protected override void RefreshAbilityNameText()
    {
        m_strBuilder.Length = 0;

        // Hero types outside these five add nothing, so the name text becomes empty.
        if (m_heroType == HeroScriptData.Identifier.Jason)
        {
            JasonAbilityName();
        }
        else if (m_heroType == HeroScriptData.Identifier.Amy)
        {
            AmyAbilityName();
        }
        else if (m_heroType == HeroScriptData.Identifier.Kurt)
        {
            KurtAbilityName();
        }
        else if (m_heroType == HeroScriptData.Identifier.Ed)
        {
            EdAbilityName();
        }
        else if (m_heroType == HeroScriptData.Identifier.Larry)
        {
            LarryAbilityName();
        }
        m_abilityNameText.text = m_strBuilder.ToString();
    }
    //영웅들의 능력 설명 표시
    protected override void RefreshAbilityExplainText()
    {
        m_strBuilder.Length = 0;

        // As with the name, any other hero type leaves the description empty.
        if (m_heroType == HeroScriptData.Identifier.Jason)
        {
            JasonAbilityExplainText();
        }
        else if (m_heroType == HeroScriptData.Identifier.Amy)
        {
            AmyAbilityExplainText();
        }
        else if (m_heroType == HeroScriptData.Identifier.Kurt)
        {
            KurtAbilityExplainText();
        }
        else if (m_heroType == HeroScriptData.Identifier.Ed)
        {
            EdAbilityExplainText();
        }
        else if (m_heroType == HeroScriptData.Identifier.Larry)
        {
            LarryAbilityExplainText();
        }

        m_abilityExplainText.text = m_strBuilder.ToString();
    }

    // 설명 영역에 표시 할 각 영웅 스킬 설명
    private void JasonAbilityName()
    {
        m_strBuilder.Append("Cross Fire");
    }
    private void AmyAbilityName()
    {
        m_strBuilder.Append("Serum Pack");
    }
    private void KurtAbilityName()
    {
        m_strBuilder.Append("Fatality");
    }
    private void EdAbilityName()
    {
        m_strBuilder.Append("Double Target");
    }
    private void LarryAbilityName()
    {
        m_strBuilder.Append("Drain");
    }

    //영웅들의 능력 설명 텍스트
    private void JasonAbilityExplainText()
    {
        m_strBuilder.Append("Attack all zombies with <color=#ff0000ff>");
        // Jason's value is a damage multiplier shown with two decimals, so 2.5 prints as 2.50.
        m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerTotal));
        m_strBuilder.Append("</color>\nTimes of BaseDamage\n");
    }
    private void AmyAbilityExplainText()
    {
        m_strBuilder.Append("Atk speed +<color=#ff0000ff>");
        // The other heroes show the value as a percentage with two decimals, so 12.5 prints as
        // 12.50%. The 15-second duration is fixed text, not read from data.
        m_strBuilder.Append(string.Format("{0:f2}%", this.m_abilityPowerTotal));
        m_strBuilder.Append("</color> for 15 secs\n");
    }
    private void KurtAbilityExplainText()
    {
        m_strBuilder.Append("Crit chance +<color=#ff0000ff>");
        m_strBuilder.Append(string.Format("{0:f2}%", this.m_abilityPowerTotal));
        m_strBuilder.Append("</color> for 15 secs\n");
    }
    private void EdAbilityExplainText()
    {
        m_strBuilder.Append("Pen chance +<color=#ff0000ff>");
        m_strBuilder.Append(string.Format("{0:f2}%", this.m_abilityPowerTotal));
        m_strBuilder.Append("</color> for 15 secs\n");
    }
    private void LarryAbilityExplainText()
    {
        m_strBuilder.Append("Get <color=#ff0000ff>");
        m_strBuilder.Append(string.Format("{0:f2}%", this.m_abilityPowerTotal));
        m_strBuilder.Append("</color> enzymes per tap for 15 secs\n");
    }
}
