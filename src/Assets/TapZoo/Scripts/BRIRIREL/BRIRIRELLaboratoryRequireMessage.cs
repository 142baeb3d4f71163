using UnityEngine;

public class BRIRIRELLaboratoryRequireMessage : BRIRIRELRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.bririrel_lab.BRIRIREL_Lab_MinimumTierIdentifierToOpen());
    }
}
