/*
 * Upgrade cell for a hero's weapon. Like the skill cell, it is driven by the base cell's hero type
 * and level, but it reads the character table. Current attack damage arrives as a mantissa and
 * exponent and is also merged into a total. The next level's cost is discounted by the implant
 * value, and levels are stored in the saved weapon-level array. Level-ups add weapon statistics
 * and spent currency. The description prints the damage with its exponent mark, followed by a
 * fixed attack-rate text for each hero.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIHeroesWeaponCell : UIHeroesEnforceCell
{
    protected override void OnLevelUp()
    {
        // Counts one weapon level-up, and logs the currently held required totals as the enzyme
        // and gold spent.
        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(m_heroType, 1.0);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponEnzyme(m_heroType, m_requireEnzymeTotal);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponGold(m_heroType, m_requireGoldTotal);
    }

    //레벨업이 되면 비용과 수치 수정
    protected override void GetData(HeroScriptData.Identifier heroType, int level)
    {
        //현재 데이터
        HeroDataTableCharactersRecord recordData = BlSingleton<HeroDataTableCharacters>.Instance.Get(heroType, level);
        // Damage keeps both forms: the mantissa and exponent drive the description text, and the
        // merged total serves anything that needs a single number.
        this.m_abilityPowerAmount = recordData.attackRelativeDamage;
        this.m_abilityPowerExponent = recordData.attackExponent;
        CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_abilityPowerTotal, this.m_abilityPowerAmount, this.m_abilityPowerExponent);

        // Costs belong to the next level, so only levels below the maximum read them.
        if (level < m_abilityMaxLevel)
        {
            //다음 레벨 업 데이터
            recordData = BlSingleton<HeroDataTableCharacters>.Instance.Get(heroType, level + 1);
            this.m_requireGoldAmount = recordData.requiredGoldAmount;
            this.m_requireGoldExponent = recordData.requiredGoldExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireGoldTotal, this.m_requireGoldAmount, this.m_requireGoldExponent);
            this.m_requireEnzymeAmount = recordData.requiredEnzymeAmount;
            this.m_requireEnzymeExponent = recordData.requiredEnzymeExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireEnzymeTotal, this.m_requireEnzymeAmount, this.m_requireEnzymeExponent);

            //필요한 비용 할인율을 계산
            double discount = 1.0 - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Cost_HeroUnlock);

            //비용을 할인해준다
            this.m_requireGoldTotal *= discount;
            // An implant value of 0.25 cuts a total of 2000 to 1500. The same category also
            // discounts hero unlocking and skill upgrades.
            this.m_requireEnzymeTotal *= discount;

            //화면에 표시하기에 알맞은 형태로 변환
            CurrencyHelper.GetTotalCurrencyToExponential(this.m_requireGoldTotal, out this.m_requireGoldAmount, out this.m_requireGoldExponent);
            // Splits the discounted totals back into mantissa and exponent, so the displayed price
            // matches the charged one.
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
        // The saved weapon-level array is indexed by the hero's enum value; LoadLevel reads the
        // same slot.
        BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_heroType] = m_abilityLevel;
    }
    protected override void LoadLevel()
    {
        m_abilityLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_heroType];
        // The maximum level comes from the character table for this hero.
        m_abilityMaxLevel = BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel(m_heroType);
    }
    protected override void RefreshAbilityNameText()
    {
        m_strBuilder.Length = 0;

        // Any other hero type leaves the name text empty.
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
    protected override void RefreshAbilityExplainText()
    {
        m_strBuilder.Length = 0;

        // Any other hero type leaves the description empty.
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

    // 설명 영역에 표시 할 각 영웅 무기 설명
    private void JasonAbilityName()
    {
        m_strBuilder.Append("Machine Gun");
    }
    private void AmyAbilityName()
    {
        m_strBuilder.Append("Sniper Rifle");
    }
    private void KurtAbilityName()
    {
        m_strBuilder.Append("Cross Bow");
    }
    private void EdAbilityName()
    {
        m_strBuilder.Append("Fire Thrower");
    }
    private void LarryAbilityName()
    {
        m_strBuilder.Append("Mini Gun");
    }

    //영웅들의 능력 설명 텍스트
    private void JasonAbilityExplainText()
    {
        m_strBuilder.Append("Damage ");
        m_strBuilder.Append("<color=#ff0000ff>");
        // With an exponent above zero, the mantissa gets two decimals and the exponent's mark, so
        // 3.456 with exponent 1 prints "3.46" plus that mark. Otherwise it prints as a whole
        // number, so 75 shows 75.
        if (this.m_abilityPowerExponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerAmount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(this.m_abilityPowerExponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", this.m_abilityPowerAmount));
        }
        m_strBuilder.Append("</color>\n");

        m_strBuilder.Append("Rate <color=#ff0000ff>");
        // Jason's rate is fixed text rather than a number.
        m_strBuilder.Append("Per tap</color>");
    }
    private void AmyAbilityExplainText()
    {
        m_strBuilder.Append("Damage ");
        m_strBuilder.Append("<color=#ff0000ff>");
        if (this.m_abilityPowerExponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerAmount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(this.m_abilityPowerExponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", this.m_abilityPowerAmount));
        }
        m_strBuilder.Append("</color>\n");

        m_strBuilder.Append("Rate <color=#ff0000ff>");
        // The rate ranges in these descriptions are fixed strings, not values read from the hero
        // table.
        m_strBuilder.Append("1.5 ~ 3.0</color> sec");
    }
    private void KurtAbilityExplainText()
    {
        m_strBuilder.Append("Damage ");
        m_strBuilder.Append("<color=#ff0000ff>");
        if (this.m_abilityPowerExponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerAmount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(this.m_abilityPowerExponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", this.m_abilityPowerAmount));
        }
        m_strBuilder.Append("</color>\n");

        m_strBuilder.Append("Rate <color=#ff0000ff>");
        // Kurt's rate range is likewise fixed text.
        m_strBuilder.Append("2.0 ~ 3.0</color> sec");
    }
    private void EdAbilityExplainText()
    {
        m_strBuilder.Append("Damage ");
        m_strBuilder.Append("<color=#ff0000ff>");
        if (this.m_abilityPowerExponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerAmount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(this.m_abilityPowerExponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", this.m_abilityPowerAmount));
        }
        m_strBuilder.Append("</color>\n");

        m_strBuilder.Append("Rate <color=#ff0000ff>");
        // Ed's rate range is likewise fixed text.
        m_strBuilder.Append("1.0 ~ 2.0</color> sec");
    }
    private void LarryAbilityExplainText()
    {
        m_strBuilder.Append("Damage ");
        m_strBuilder.Append("<color=#ff0000ff>");
        if (this.m_abilityPowerExponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", this.m_abilityPowerAmount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(this.m_abilityPowerExponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", this.m_abilityPowerAmount));
        }
        m_strBuilder.Append("</color>\n");

        m_strBuilder.Append("Rate <color=#ff0000ff>");
        // Larry's rate range is likewise fixed text.
        m_strBuilder.Append("0.05 ~ 1.5</color> sec");
    }
}
