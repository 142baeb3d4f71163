/*
 * Holds one hero's combat definition: fire intervals, reload time and bullet count, skill cooldown
 * and duration, critical and penetration values, range, splash and angle settings. Every property
 * is set once in the constructor and is read-only to other code. The values come straight from one
 * row of the hero definition CSV.
 */
using UnityEngine;

public class HeroDataTableDefinitionRecord
{
    public int identifier
    {
        get;
        private set;
    }

    public float attackIntervalAutoFire
    {
        get;
        private set;
    }

    public float attackIntervalTapping
    {
        get;
        private set;
    }

    public float reloadingTime
    {
        get;
        private set;
    }

    /// <summary>
    /// One of only two integer columns, the other being identifier.
    /// </summary>
    public int bulletAmount
    {
        get;
        private set;
    }

    public float skillCoolTime
    {
        get;
        private set;
    }

	public float skillDuration
	{
		get;
		private set;
	}

    public float critical
    {
        get;
        private set;
    }

    public float penetration
    {
        get;
        private set;
    }

    public float PenetrationMultiplier
    {
        get;
        private set;
    }

    /// <summary>
    /// This and PenetrationTargetCountMax are stored as floats, so callers must convert them where
    /// a whole count is needed.
    /// </summary>
    public float PenetrationTargetCountMin
    {
        get;
        private set;
    }

    public float PenetrationTargetCountMax
    {
        get;
        private set;
    }

    public float CriticalMultiplier
    {
        get;
        private set;
    }

    public float AttackRange
    {
        get;
        private set;
    }

    public float SplashDistance
    {
        get;
        private set;
    }

    /// <summary>
    /// Also a float, like the penetration target counts.
    /// </summary>
    public float SplashMaxCount
    {
        get;
        private set;
    }

    public float delayTimeForFirstTappingAttack
    {
        get;
        private set;
    }

    public float attackDamageRangeAngleDegree
    {
        get;
        private set;
    }

    /// <summary>
    /// The parameter order must match the column order read by HeroDataTableDefinition's parser; a
    /// column moved in either place would shift every value after it.
    /// </summary>
    public HeroDataTableDefinitionRecord(int _identifier, float _attackIntervalAutoFire, float _attackIntervalTapping, float _reloadingTime, int _bulletAmount, float _skillCoolTime, float _skillDuration,
		float _critical, float _penetration, float _PenetrationMultiplier, float _PenetrationTargetCountMin, float _PenetrationTargetCountMax,
		float _CriticalMultiplier, float _AttackRange, float _SplashDistance, float _SplashMaxCount, float _delayTimeForFirstTappingAttack, float _attackDamageRangeAngleDegree)
    {
        identifier = _identifier;
        attackIntervalAutoFire = _attackIntervalAutoFire;
        attackIntervalTapping = _attackIntervalTapping;
        reloadingTime = _reloadingTime;
        bulletAmount = _bulletAmount;
        skillCoolTime = _skillCoolTime;
		skillDuration = _skillDuration;
        critical = _critical;
        penetration = _penetration;
        PenetrationMultiplier = _PenetrationMultiplier;
        PenetrationTargetCountMin = _PenetrationTargetCountMin;
        PenetrationTargetCountMax = _PenetrationTargetCountMax;
        CriticalMultiplier = _CriticalMultiplier;
        AttackRange = _AttackRange;
        SplashDistance = _SplashDistance;
        SplashMaxCount = _SplashMaxCount;
        delayTimeForFirstTappingAttack = _delayTimeForFirstTappingAttack;
        attackDamageRangeAngleDegree = _attackDamageRangeAngleDegree;
    }    
    
    public void Log()
    {
    }
}
