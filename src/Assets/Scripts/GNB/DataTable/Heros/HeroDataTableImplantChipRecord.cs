/// <summary>
/// Holds one implant chip tier: the lowest wave identifier at which it applies, the basic chip
/// amount, and an evolution bonus coefficient, all set once in the constructor.
/// </summary>
public class HeroDataTableImplantChipRecord
{
	public int minimumWaveIdentifier
    {
        get;
        private set;
    }

    public int basicChipAmount
    {
        get;
        private set;
    }

    public int evolutionBonusCoefficient
    {
        get;
        private set;
    }
    
    public HeroDataTableImplantChipRecord(int _minimumWaveIdentifier, int _basicChipAmount, int _evolutionBonusCoefficient)
    {
		minimumWaveIdentifier = _minimumWaveIdentifier;
        basicChipAmount = _basicChipAmount;
        evolutionBonusCoefficient = _evolutionBonusCoefficient;
    }

    public void Log()
    {
    }
}
