/*
 * Holds one hero level row: an attack value and its power-of-ten exponent, plus the enzyme cost as
 * an amount and an exponent.
 */
using UnityEngine;

public class HeroDataTableCharactersRecord
{
    public int level
    {
        get;
        private set;
    }

    public float attackRelativeDamage
    {
        get;
        private set;
    }

    public int attackExponent
    {
        get;
        private set;
    }

    public int requiredEnzymeAmount
    {
        get;
        private set;
    }

    public int requiredEnzymeExponent
    {
        get;
        private set;
    }

    public int requiredGoldAmount
    {
        get;
        private set;
    }

    public int requiredGoldExponent
    {
        get;
        private set;
    }

    public HeroDataTableCharactersRecord(int _level, float _attackRelativeDamage, int _attackExponent, int _requiredEnzymeAmount, int _requiredEnzymeExponent)
    {
        level = _level;
        attackRelativeDamage = _attackRelativeDamage;
        attackExponent = _attackExponent;
        requiredEnzymeAmount = _requiredEnzymeAmount;
        requiredEnzymeExponent = _requiredEnzymeExponent;

        // There is no column for gold, so both gold fields always stay 0.
        requiredGoldAmount = 0;
        requiredGoldExponent = 0;
    }

    public void Log()
    {
    }

    public double AttackDamage()
    {
        // Multiplies the relative damage by BlMath.Pow(10d, attackExponent), which turns the
        // stored mantissa and exponent into a double.
        return attackRelativeDamage * BlMath.Pow (10d, attackExponent);
    }
}
