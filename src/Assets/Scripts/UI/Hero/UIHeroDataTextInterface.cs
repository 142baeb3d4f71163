/*
 * Declares six text builders that each hero subclass implements as a MonoBehaviour. All of them
 * append to a StringBuilder the caller owns, and the two ability variants also take the skill
 * record that scales their numbers.
 */
using UnityEngine;
using System.Text;

public abstract class UIHeroDataTextInterface : MonoBehaviour
{
    public abstract void RefreshAttackRateText(StringBuilder strBuilder);
    public abstract void RefreshMagazineSizeText(StringBuilder strBuilder);
    public abstract void RefreshReloadTime(StringBuilder strBuilder);
    public abstract void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData);
    public abstract void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData);
    public abstract void RefreshSkillCoolTimeText(StringBuilder strBuilder);
}
