/*
 * Binds the unlock-gated hero-select tab to Kurt, using his saved opened flag as the unlock
 * condition.
 */
using UnityEngine;


public class UIHeroesSelectTapKurt : UIHeroesSelectTapWithUnlcok
{

    protected override HeroScriptData.Identifier HeroType()
    {
        return HeroScriptData.Identifier.Kurt;
    }

    protected override bool CheckUnlockCondition()
    {
        return BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)HeroScriptData.Identifier.Kurt];
    }
}
