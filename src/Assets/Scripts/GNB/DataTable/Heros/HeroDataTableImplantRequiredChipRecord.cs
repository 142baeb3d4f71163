/// <summary>
/// Holds one implant number and the chip amount it requires, both set once in the constructor.
/// </summary>
public class HeroDataTableImplantRequiredChipRecord
{

    public int implantNumber
    {
        get;
        private set;
    }

    public int requiredChipAmount
    {
        get;
        private set;
    }

    public HeroDataTableImplantRequiredChipRecord(int _implantNumber, int _requiredChipAmount)
    {
        implantNumber = _implantNumber;
        requiredChipAmount = _requiredChipAmount;
    }

    public void Log()
    {
    }
}
