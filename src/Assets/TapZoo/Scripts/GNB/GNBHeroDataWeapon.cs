/*
 * Caches a hero's weapon table rows, keyed by the hero identifier as an int, for the current and
 * next level with their total enzyme costs.
 */
using UnityEngine;

public class GNBHeroDataWeapon : GNBDataInterface
{
    public HeroDataTableCharactersRecord data;
    public HeroDataTableCharactersRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public int maxLevel = -1;

    public void LoadData(HeroScriptData.Identifier type, int level)
    {
        // The maximum is fetched once, so each instance must stay with one hero.
        if (maxLevel < 0)
            maxLevel = BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel(type);

        // Level 0 skips loading, leaving data and its total as before.
        if (level > 0)
        {
            data = BlSingleton<HeroDataTableCharacters>.Instance.Get((int)type, level);
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal(data.requiredEnzymeAmount, data.requiredEnzymeExponent);
        }

        if (level < maxLevel)
        {
            nextData = BlSingleton<HeroDataTableCharacters>.Instance.Get((int)type, level + 1);
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal(nextData.requiredEnzymeAmount, nextData.requiredEnzymeExponent);
        }
        else
        {
            nextData = null;
            totalRequiredCurrencyNext = 0;
        }
    }

    public bool IsMaxLevel(int level) { return level < maxLevel ? false : true; }

    public override bool CheckCurrency()
    {
        // Checks the current level's total, not the next one, against enzyme.
        return this.CheckCurrency(totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme);
    }
}
