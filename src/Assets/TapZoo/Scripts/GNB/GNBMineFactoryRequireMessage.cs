/*
 * Fills the require message with the "bat003" string formatted with the factory's minimum tier to
 * open.
 */
using UnityEngine;

public class GNBMineFactoryRequireMessage : GNBRequireMessage
{
    protected override string RequireLevel()
    {
        return string.Format(BlSingleton<StringDataTable>.Instance.Get("bat003"), BlSingleton<GameSaveDataManager>.Instance.gnb_factory.GNB_Factory_MinimumTierIdentifierToOpen());
    }
}
