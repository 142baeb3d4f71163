/*
 * Drives one hero tab: its level label, its button's locked or unlocked look and position, a lock
 * badge, a notification tag borrowed from the notification manager, and shared highlight images
 * placed on its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSelectTap : MonoBehaviour
{
    private RectTransform m_rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            return m_rectTransform;
        }
    }

    [SerializeField]
    private Text m_levelText;

    [SerializeField]
    private UILayerButton m_selectButton;

    [SerializeField]
    private UIImageList m_unlockImage;

    private UINotificationTag m_notiTag = null;

    /// <summary>
    /// Unlocked buttons sit at the origin, and locked ones drop 35 units.
    /// </summary>
    private Vector3
        m_unlockPosition = Vector3.zero,
        m_lockPosition = new Vector3(0f, -35f, 0f);

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    public void SetHeroTapButtonState(bool state)
    {
        bool isUnlocked = true;

        m_selectButton.SetButtonImage(state);

        if (m_unlockImage != null)
        {
            // With isUnlocked fixed at true this equals !state, so the badge shows only on a
            // locked tab.
            m_unlockImage.gameObject.SetActive(state ^ isUnlocked);
        }

        m_levelText.gameObject.SetActive(state);

        if (state)
        {
            m_selectButton.transform.localPosition = m_unlockPosition;
        }
        else
        {
            m_selectButton.transform.localPosition = m_lockPosition;
        }
    }

    public void SetLockImage(bool bUnLock)
    {
        if (m_unlockImage == null)
        {
            return;
        }

        // Only a shown badge is updated, which means a tab last set to locked.
        if (m_unlockImage.gameObject.activeSelf)
        {
            // Image 1 marks unlockable and 0 still locked; SetNativeSize then fits the rect to the
            // new sprite.
            m_unlockImage.SetImage(bUnLock ? 1 : 0, false, 1f);
            m_unlockImage.image.SetNativeSize();
        }
    }

    public void SetSelectImage(Image selectImage, Vector3 imageLocalPosition)
    {
        selectImage.rectTransform.SetParent(m_selectButton.transform, false);
        selectImage.rectTransform.localPosition = imageLocalPosition;
        // Index 0 draws it behind the button's other children.
        selectImage.rectTransform.SetSiblingIndex(0);
    }

    public void SetLevelText(int level)
    {
        m_levelText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, string.Format("Lv. <color=#1396E6FF>{0:0}</color>", level));
    }

    public void AttachNotificationTag()
    {
        // A tab holds at most one tag, so repeat calls do nothing.
        if (null != m_notiTag)
        {
            return;
        }

        RectTransform tagParentRectTransform = m_selectButton.gameObject.GetComponent<RectTransform>();
        m_notiTag = BlSingleton<UINotificationManager>.Instance.GetNotificationTag();
        m_notiTag.gameObject.SetActive(true);
        m_notiTag.rectTransform.SetParent(tagParentRectTransform);
        m_notiTag.rectTransform.localScale = Vector3.one;
        // The offsets scale with the button size: a 200 by 100 button puts the tag at (70, 50).
        m_notiTag.rectTransform.localPosition = new Vector3(tagParentRectTransform.sizeDelta.x * 0.35f, tagParentRectTransform.sizeDelta.y * 0.5f);
        m_notiTag.PlayAnimation();
    }

    public void DetachNotificationTag()
    {
        if (null == m_notiTag)
        {
            return;
        }

        BlSingleton<UINotificationManager>.Instance.ReturnNotificationTag(m_notiTag);
        m_notiTag.PlayDisappearAnimation();
        // Clearing the reference lets the next attach fetch a fresh tag.
        m_notiTag = null;
    }
}
