/*
 * Binds the unlock-gated hero-select tab to Larry, using his saved opened flag as the unlock
 * condition.
 */
using UnityEngine;


public class UIHeroesSelectTapLarry : UIHeroesSelectTapWithUnlcok
{

    protected override HeroScriptData.Identifier HeroType()
    {
        return HeroScriptData.Identifier.Larry;
    }

    protected override bool CheckUnlockCondition()
    {
        return BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)HeroScriptData.Identifier.Larry];
    }
}
