/*
 * Holds one hero skill level row: the hero level it requires, the skill value, and the enzyme cost
 * as an amount and an exponent.
 */
using UnityEngine;

public class HeroDataTableSkillRecord
{
	public int level
	{
		get;
		private set;
	}

	public int requiredHeroLevel
	{
		get;
		private set;
	}

	public float value
	{
		get;
		private set;
	}

	public float requiredEnzymeAmount
	{
		get;
		private set;
	}

	public int requiredEnzymeExponent
	{
		get;
		private set;
	}

	public float requiredGoldAmount
	{
		get;
		private set;
	}
	
	public int requiredGoldExponent
	{
		get;
		private set;
	}

	public HeroDataTableSkillRecord(int _level, int _requiredHeroLevel, float _value, float _requiredEnzymeAmount, int _requiredEnzymeExponent)
	{
		level = _level;
		requiredHeroLevel = _requiredHeroLevel;
		value = _value;
		requiredEnzymeAmount = _requiredEnzymeAmount;
		requiredEnzymeExponent = _requiredEnzymeExponent;

		// Gold is not read from the file, so both gold fields always stay 0.
		requiredGoldAmount = 0;
		requiredGoldExponent = 0;
	}

    public void Log()
    {
    }
}
