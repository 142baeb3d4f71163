/// <summary>
/// A saved battle-scene damage amount, together with the time it was generated.
/// </summary>
public class GameSaveDataBattleSceneDamageItem
{
	public long generatedTime;
	public double damage;
}
