/// <summary>
/// Holds one ammo factory level: output per second and a gold upgrade cost split into amount and
/// exponent. Properties are set only by the constructor, and Log writes nothing.
/// </summary>
public class GNBDataTableFactoryAmmoRecord
{
    public int level {
        get;
        private set;
    }

    public float outputPerSecond {
        get;
        private set;
    }

    public float requiredGoldAmount {
        get;
        private set;
    }

    public float requiredGoldAmountExponent
    {
        get;
        private set;
    }

    public GNBDataTableFactoryAmmoRecord(int _level, float _outputPerSecond, float _requiredGoldAmount, float _requiredGoldAmountExponent)
    {
        level = _level;
        outputPerSecond = _outputPerSecond;
        requiredGoldAmount = _requiredGoldAmount;
        requiredGoldAmountExponent = _requiredGoldAmountExponent;
    }

    public void Log()
    {
    }
}
