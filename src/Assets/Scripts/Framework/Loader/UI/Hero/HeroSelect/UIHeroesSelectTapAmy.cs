/*
 * Binds the unlock-gated hero-select tab to Amy, using her saved opened flag as the unlock
 * condition.
 */
using UnityEngine;


public class UIHeroesSelectTapAmy : UIHeroesSelectTapWithUnlcok
{

    protected override HeroScriptData.Identifier HeroType()
    {
        return HeroScriptData.Identifier.Amy;
    }

    protected override bool CheckUnlockCondition()
    {
        return BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)HeroScriptData.Identifier.Amy];
    }
}
