/*
 * Represents one clickable hero notification tag and exposes its transform, animator and image
 * list to the manager, which also assigns its hero identifier. Clicking opens the heroes layer on
 * that hero.
 */
using UnityEngine;

public class UIHeroNotiTag : MonoBehaviour
{
    private RectTransform   m_rectTranform;
    [SerializeField]
    private UISpriteAnimator m_spriteAnimator;
    [SerializeField]
    private UIImageList      m_upgradeTypeImageList;
    private HeroScriptData.Identifier m_heroType;

    public RectTransform rectTransform
    {
        get
        {
            // Looked up once on first access and cached.
            if (m_rectTranform == null)
                m_rectTranform = GetComponent<RectTransform>();

            return m_rectTranform;
        }
    }
    public UISpriteAnimator SpriteAnimator
    {
        get
        {
            return m_spriteAnimator;
        }
    }
    public UIImageList UpgradeTypeImageList
    {
        get
        {
            return m_upgradeTypeImageList;
        }
    }
    public HeroScriptData.Identifier HeroType
    {
        get
        {
            return m_heroType;
        }

        set
        {
            m_heroType = value;
        }
    }

    public void OnButtonClicked()
    {
        // Ignored while the tutorial disallows this kind of user action.
        if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
            return;

        BlSingleton<UILayerController>.Instance.GNBController.OnHeroClicked();

        // The layer stored at the Heroes slot must be a UIHeroLayer, or the cast throws.
        UIHeroLayer heroLayer = (UIHeroLayer)BlSingleton<UILayerController>.Instance.LayerArray[(int)UILayerController.GNBLayer.Heroes];

        heroLayer.SelectHero(m_heroType);
    }

}
