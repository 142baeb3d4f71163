/*
 * Holds one cooldown reset bracket: sums up to maxSumOfAllHeroesSkillCoolTime cost
 * requiredCrystal, and the lower edge comes from the previous row's bound.
 */
using UnityEngine;

public class GNBDataTableItemSkillCoolTimePackRecord 
{
	public GNBDataTableItemSkillCoolTimePackRecord( int _maxSumOfAllHeroesSkillCoolTime, int _requiredCrystal )
	{
		maxSumOfAllHeroesSkillCoolTime	= _maxSumOfAllHeroesSkillCoolTime;
		requiredCrystal			= _requiredCrystal;
	}

	public void Log()
	{
		strb.Set( "class GNBDataTableItemSkillCoolTimePackRecord log : maxSumOfAllHeroesSkillCoolTime:" ).Append( maxSumOfAllHeroesSkillCoolTime )
		    .Append( ", requiredCrystal:"		).Append( requiredCrystal )
		    .Debug();
	}

	public int maxSumOfAllHeroesSkillCoolTime { get; private set; }
	public int requiredCrystal { get; private set; }
}
