/*
 * Unity component holding a hero's identity, current weapon, level and a definition record hidden
 * from the Inspector.
 */
using UnityEngine;

public class HeroScriptData : MonoBehaviour {
    public enum Identifier {
        /// <summary>
        /// Values start at 1, so Max is 6 and 0 names no hero.
        /// </summary>
        Jason = 1, Amy, Kurt, Ed, Larry, Max
    };

    public enum Weapon {
        Pistol = 0, Shotgun = 1, Laser = 2, Stungun = 3,
        Lightening = 4, FlameThrower = 5, Bow = 6, Gatling = 7,
        FlameThrowerFXMaker = 8
    };
    public Identifier identifier;

    [HideInInspector]
    public HeroDataTableDefinitionRecord definitionRecord;

    public Weapon currentWeapon;
    public int level = 1;
}
