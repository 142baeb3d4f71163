/*
 * Fills the require message with the "bat003" string formatted with the implant's minimum tier to
 * open.
 */
using UnityEngine;

public class GNBImplantRequireMessage : GNBRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen());
    }
}
