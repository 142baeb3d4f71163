/*
 * Caches the factory gold table rows for the mine's current and next level with their total enzyme
 * costs, and tells whether the next upgrade is affordable.
 */
using UnityEngine;

public class GNBMineData : GNBDataInterface
{
    public GNBDataTableFactoryGoldRecord data;
    public GNBDataTableFactoryGoldRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public int maxLevel = -1;

    public void LoadData(int level)
    {
        // Level 0 leaves data and totalRequiredCurrency unchanged.
        if (level > 0)
        {
            data = BlSingleton<GNBDataTableFactoryGold>.Instance.Get(level);
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal((double)data.requiredEnzymeAmount, (int)data.requiredEnzymeAmountExponent);
        }

        // The table has a single maximum, read once.
        if (maxLevel < 0)
            maxLevel = BlSingleton<GNBDataTableFactoryGold>.Instance.GetMaxUpgradeLevel();

        if (level < maxLevel)
        {
            nextData = BlSingleton<GNBDataTableFactoryGold>.Instance.Get(level + 1);
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal((double)nextData.requiredEnzymeAmount, (int)nextData.requiredEnzymeAmountExponent);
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
        // A closed factory always reports false.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open)
            return false;

        // Compares the next level's cost with enzyme; at max that cost is 0.
        return this.CheckCurrency(totalRequiredCurrencyNext, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme);
    }
}
