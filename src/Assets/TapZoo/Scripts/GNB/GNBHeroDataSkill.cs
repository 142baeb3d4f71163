/*
 * Caches a hero's skill table rows for the current and next level, with their total enzyme costs.
 * LoadData refreshes the cache, and IsMaxLevel and CheckCurrency read it.
 */
using UnityEngine;

public class GNBHeroDataSkill : GNBDataInterface
{
    public HeroDataTableSkillRecord data;
    public HeroDataTableSkillRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public int maxLevel = -1;

    public void LoadData(HeroScriptData.Identifier type, int level)
    {
        // Level 0 leaves data and totalRequiredCurrency untouched.
        if (level > 0)
        {
            data = BlSingleton<HeroDataTableSkill>.Instance.Get(type, level);
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal(data.requiredEnzymeAmount, data.requiredEnzymeExponent);
        }

        if (maxLevel < 0)
            maxLevel = BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel(type);

        // nextData is set only below max; otherwise it becomes null and the next cost 0.
        if (level < maxLevel)
        {
            nextData = BlSingleton<HeroDataTableSkill>.Instance.Get(type, level + 1);
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal(nextData.requiredEnzymeAmount, nextData.requiredEnzymeExponent);
        }
        else
        {
            nextData = null;
            totalRequiredCurrencyNext = 0;
        }
    }

    public bool IsMaxLevel(int level) { return level < maxLevel ? false : true;   }

    public override bool CheckCurrency()
    {
        // Uses the current level's total, not the next one, against enzyme.
        return this.CheckCurrency(totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme);
    }
}
