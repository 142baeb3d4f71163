/*
 * Fills the require message with the "bat003" string formatted with the lab's minimum tier to
 * open.
 */
using UnityEngine;

public class GNBLaboratoryRequireMessage : GNBRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_MinimumTierIdentifierToOpen());
    }
}
