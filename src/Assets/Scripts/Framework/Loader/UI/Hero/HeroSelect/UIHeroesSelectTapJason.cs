/*
 * A select tab that gives its base class the Jason hero identifier.
 */
using UnityEngine;


public class UIHeroesSelectTapJason : UIHeroesSelectTap
{
    protected override HeroScriptData.Identifier HeroType()
    {
        return HeroScriptData.Identifier.Jason;
    }
}
