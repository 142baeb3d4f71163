using UnityEngine;

public class BRIRIRELMineFactoryRequireMessage : BRIRIRELRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.bririrel_factory.BRIRIREL_Factory_MinimumTierIdentifierToOpen());
    }
}
