using UnityEngine;

public class BRIRIRELImplantRequireMessage : BRIRIRELRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.bririrel_implant.BRIRIREL_Awaken_MinimumTierIdentifierToOpen());
    }
}
