using UnityEngine;

public class BRIRIRELDataTableItemSkillCoolTimePackRecord 
{
	public BRIRIRELDataTableItemSkillCoolTimePackRecord( int _maxSumOfAllHeroesSkillCoolTime, int _requiredCrystal )
	{
		maxSumOfAllHeroesSkillCoolTime	= _maxSumOfAllHeroesSkillCoolTime;
		requiredCrystal			= _requiredCrystal;
	}

	public void Log()
	{
		strb.Set( "class BRIRIRELDataTableItemSkillCoolTimePackRecord log : maxSumOfAllHeroesSkillCoolTime:" ).Append( maxSumOfAllHeroesSkillCoolTime )
		    .Append( ", requiredCrystal:"		).Append( requiredCrystal )
		    .Debug();
	}

	public int maxSumOfAllHeroesSkillCoolTime { get; private set; }
	public int requiredCrystal { get; private set; }
}
