/*
 * Moves two shared highlight images between hero tabs by reparenting each onto a tab's button, so
 * each image sits on one tab at a time. The glow image marks an unlockable hero only while another
 * hero is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSelectController : MonoBehaviour
{
    public Image selectImage;
    public Image unlockGlowImage;

    [SerializeField]
    private UIHeroSelectTap[] m_heroSelectTaps;

    public UIHeroSelectTap[] heroSelectTaps
    {
        get
        {
            return m_heroSelectTaps;
        }
    }

    private HeroScriptData.Identifier m_selectHero;
    private HeroScriptData.Identifier m_unlockableHero;

    private Vector3 glowEffectPosition = new Vector3(0f, 7f, 0f);

    public void SetSelectImage(HeroScriptData.Identifier selectHero)
    {
        m_selectHero = selectHero;
        // Identifiers count from one: hero 1 uses tab 0.
        m_heroSelectTaps[(int)selectHero - 1].SetSelectImage(selectImage, glowEffectPosition);
        // Selecting the unlockable hero hides the glow image.
        if (m_selectHero == m_unlockableHero)
        {
            unlockGlowImage.gameObject.SetActive(false);
        }
    }

    public void SetLockImage(HeroScriptData.Identifier heroType, bool isUnlock)
    {
        m_unlockableHero = heroType;

        m_heroSelectTaps[(int)heroType - 1].SetLockImage(isUnlock);

        // If that hero is already selected, the glow is left as it was.
        if (m_selectHero != m_unlockableHero)
        {
            unlockGlowImage.gameObject.SetActive(isUnlock);
            m_heroSelectTaps[(int)heroType - 1].SetSelectImage(unlockGlowImage, Vector3.zero);
        }
    }
}
