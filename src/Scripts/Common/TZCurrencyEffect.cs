/// <summary>
/// Builds a reward multiplier that starts at 1. It becomes ×10 when a roll beats the implant's
/// ten-times probability, then is scaled by 1 plus the lab's percent value and by 1 plus any active
/// enzyme item buff. Example: a hit with a lab value of 20 gives 10 × 1.2 = 12.
/// </summary>
public class TZCurrencyEffect
{
	static public float GetIncreaseEnzymeMutiply()
	{
		float rateResult = 1.0f;
		
		float enzymeRewardMult 				= (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.TenTimesReward_Probability);
		
		// Range on ints returns 0–99, so the roll spans 0.00–0.99; a probability of 0.05 hits on 5
		// of the 100 values.
		float randomValue = UnityEngine.Random.Range(0, 100) / 100.0f;
		
		if(randomValue < enzymeRewardMult)
		{
			rateResult *= 10.0f;
		}
		
		int enzymeLabUpgradeLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[
			(int)GNBDataTableLab.Type.EnzymeResearch];
		if(enzymeLabUpgradeLevel > 0)
		{
			GNBDataTableLabRecord enzymeRewardLevel = BlSingleton<GNBDataTableLab>.Instance.Get(
				GNBDataTableLab.Type.EnzymeResearch, 
				enzymeLabUpgradeLevel);

			rateResult *= ( 1.0f + (((float)enzymeRewardLevel.ValueFinal()) / 100.0f) );
		}
		
		// apply item: enzyme
		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff) == true)
		{
			rateResult *= 1.0f + (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(
				HeroSkill.Type.Item_EnzymeBuff);
		}
		
		return rateResult;
	}
}
