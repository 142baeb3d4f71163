/*
 * Caches the trophy table rows for one category's current and next level, with their total
 * currency amounts from CurrencyHelper, so upgrade checks need not query the table each time.
 * LoadData fills the cache, and IsMaxLevel and CheckCurrency read it.
 */
using UnityEngine;

public class GNBTrophyData : GNBDataInterface
{
    public GNBDataTableTrophyRecord data;
    public GNBDataTableTrophyRecord nextData;

    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;

    public GNBDataTableTrophy.Category category;

    public int maxLevel = -1;

    public void LoadData(GNBDataTableTrophy.Category type, int level)
    {
        // The maximum is looked up once per instance, so an instance must keep to one category.
        if (maxLevel < 0)
            maxLevel = BlSingleton<GNBDataTableTrophy>.Instance.GetMaxUpgradeLevel(type);
        
        if (level > maxLevel)
            level = maxLevel;

        category = type;

        // At level 0, data and totalRequiredCurrency are left as they were.
        if (level > 0)
        {
            data = BlSingleton<GNBDataTableTrophy>.Instance.Get(type, level);
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal(data.value, data.exponent);
        }

        if (level < maxLevel)
        {
            nextData = BlSingleton<GNBDataTableTrophy>.Instance.Get(type, level + 1);
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal(nextData.value, nextData.exponent);
        }
        else
        {
            nextData = null;
            totalRequiredCurrencyNext = 0;
        }
    }

    public bool IsMaxLevel(int level)
    {
        if (level >= maxLevel)
            return true;
        else
            return false;
    }

    public override bool CheckCurrency()
    {
        // Compares the current level's total, not the next one, with the saved value stored for
        // this category.
        return CheckCurrency(totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)category].value);
    }
}
