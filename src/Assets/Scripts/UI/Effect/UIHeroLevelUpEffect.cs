/*
 * Shows a hero's portrait and plays a timed glow over it; Start hides the glow until
 * PlayLevelUpEffect activates it.
 */
using UnityEngine;

public class UIHeroLevelUpEffect : MonoBehaviour
{
    [SerializeField]
    private UIImageList m_heroImageList;

    [SerializeField]
    private UIGlowEffectOnce m_glowEffect;

    private void Start()
    {
        m_glowEffect.gameObject.SetActive(false);
    }

    public void PlayLevelUpEffect(HeroScriptData.Identifier heroType, float animationTime)
    {
        // Identifiers count from one, so hero 1 uses image 0.
        m_heroImageList.SetImage((int)heroType - 1, false, 1f);
        m_glowEffect.gameObject.SetActive(true);

        m_glowEffect.StartAnimation(animationTime);
    }

    public void StopEffect()
    {
        m_glowEffect.StopAnimation();
    }
}
