/*
 * Holds one gold mine level as amount and exponent pairs for output per second, output per tap,
 * and the enzyme upgrade cost. All values are set once in the constructor, and Log writes nothing.
 */
using UnityEngine;

public class GNBDataTableFactoryGoldRecord
{
    public int level {
        get;
        private set;
    }

    public float outputPerSecond {
        get;
        private set;
    }

    public float outputPerSecondExponent {
        get;
        private set;
    }

    public float outputPerTapping {
        get;
        private set;
    }

    public float outputPerTappingExponent {
        get;
        private set;
    }

    public float requiredEnzymeAmount {
        get;
        private set;
    }

    public float requiredEnzymeAmountExponent
    {
        get;
        private set;
    }

    /// <summary>
    /// Each exponent is stored apart from its amount and nothing here combines them, so callers
    /// must apply the power of ten themselves.
    /// </summary>
    public GNBDataTableFactoryGoldRecord(int _level, float _outputPerSecond, float _outputPerSecondExponent, float _outputPerTapping, float _outputPerTappingExponent
        , float _requiredEnzymeAmount, float _requiredEnzymeAmountExponent)
    {
        level = _level;
        outputPerSecond = _outputPerSecond;
        outputPerSecondExponent = _outputPerSecondExponent;
        outputPerTapping = _outputPerTapping;
        outputPerTappingExponent = _outputPerTappingExponent;
        requiredEnzymeAmount = _requiredEnzymeAmount;
        requiredEnzymeAmountExponent = _requiredEnzymeAmountExponent;
    }

    public void Log()
    {
    }
}
