/*
 * Caches a lab type's table rows for the current and next level with their total gold costs, and
 * tells whether the next upgrade is affordable.
 */
using UnityEngine;

public class GNBLabData : GNBDataInterface
{
    public GNBDataTableLabRecord data;
    public GNBDataTableLabRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public int maxLevel = -1;
    
    public void LoadData(GNBDataTableLab.Type type, int level)
    {
        // The maximum is read once per instance.
        if (maxLevel < 0)
            maxLevel = BlSingleton<GNBDataTableLab>.Instance.GetMaxUpgradeLevel(type);

        // Level 0 leaves data and totalRequiredCurrency unchanged.
        if (level > 0)
        {
            data = BlSingleton<GNBDataTableLab>.Instance.Get(type, level);
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal((double)data.requiredGoldAmount, (int)data.requiredGoldAmountExponent);
        }

        if (level < maxLevel)
        {
            nextData = BlSingleton<GNBDataTableLab>.Instance.Get(type, level + 1);
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal((double)nextData.requiredGoldAmount, (int)nextData.requiredGoldAmountExponent);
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
        // A closed lab always reports false, whatever the gold.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened)
            return false;

        // Unlike the hero checks, this compares the next level's cost; at max that cost is 0.
        return this.CheckCurrency(totalRequiredCurrencyNext, BlSingleton<GameSaveDataManager>.Instance.resource.gold);
    }
}
