/// <summary>
/// Holds one evolution step for a hero: the step number, the hero level it needs, and the serum and
/// gold costs. Each cost is kept as a float amount with a separate integer power-of-ten exponent,
/// the same mantissa and exponent form used by the other tables. All seven values are set once in
/// the constructor and are read-only to other code.
/// </summary>
public class HeroDataTableEvolutionRecord
{
    public int heroIdentifier
    {
        get;
        private set;
    }

    public int evolutionStep
    {
        get;
        private set;
    }

    public int requiredHeroLevel
    {
        get;
        private set;
    }

    public float requiredSerumAmount
    {
        get;
        private set;
    }

    public int requiredSerumAmountExponent
    {
        get;
        private set;
    }

    public float requiredGoldAmount
    {
        get;
        private set;
    }

    public int requiredGoldAmountExponent
    {
        get;
        private set;
    }

    public HeroDataTableEvolutionRecord(int _heroIdentifier, int _evolutionStep, int _requiredHeroLevel, float _requiredSerumAmount, int _requiredSerumAmountExponent, float _requiredGoldAmount, int _requiredGoldAmountExponent)
    {
        heroIdentifier = _heroIdentifier;
        evolutionStep = _evolutionStep;
        requiredHeroLevel = _requiredHeroLevel;
        requiredSerumAmount = _requiredSerumAmount;
        requiredSerumAmountExponent = _requiredSerumAmountExponent;
        requiredGoldAmount = _requiredGoldAmount;
        requiredGoldAmountExponent = _requiredGoldAmountExponent;
    }

    public void Log()
    {
    }

}                                                              
