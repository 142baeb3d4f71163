/*
 * Drives one item-shop cell: it binds a UIItemData, shows its icon, name and explanation, and
 * keeps the cell button in step with it. SetItemType must run before the first Update, because
 * RefreshData reads m_itemData without a null check. Every half second Update refreshes the data,
 * the texts and the button layout, while the button's interactable state is rechecked every frame.
 * A click has to pass the tutorial gate and the item's useability check before the item is used
 * and game and statistics data are saved.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemCellData : MonoBehaviour
{
    private Image m_cellIcon;
    private Text m_cellNameText;
    private Text m_cellExplainText;
    public UIDoubleTextButton m_cellButton;
    public UIImageList m_buttonCurrencyIcon;
    private UIImageList m_itemImageList;
    private UIItemData m_itemData;
    private StringBuilder m_strBuilder = new StringBuilder();
    private Vector3 m_buttonValuePosition = new Vector3(5f, -9f, 0f);
    private Vector3 m_buttonTitlePosition = new Vector3(0f, 22f, 0f);
    private float m_updateInfoTimer;
    private float m_updateInfoLatency = 0.5f;

    public UIItemData ItemData
    {
        get
        {
            return m_itemData;
        }
    }

    private void Awake()
    {
        // Index 1 takes the second Image found, and GetComponentsInChildren lists this object's
        // own Image first if it has one, so the child layout decides which Image becomes the icon.
        m_cellIcon = base.GetComponentsInChildren<Image>()[1];
        Text[] texts = base.GetComponentsInChildren<Text>();
        m_cellNameText = texts[0];
        m_cellExplainText = texts[1];
    }
    
    private void Update()
    {
        // Subtracting the latency instead of zeroing keeps the leftover time, e.g. a timer of 0.55
        // becomes 0.05 after a refresh.
        m_updateInfoTimer += Time.deltaTime;
        if (m_updateInfoTimer >= m_updateInfoLatency)
        {
            RefreshData();
            RefreshAllText();
            RefreshButtonState();
            m_updateInfoTimer -= m_updateInfoLatency;
        }
        CheckButtonState();
    }

    private void OnDisable()
    {
        // Setting the timer to the full latency makes the first Update after re-enabling refresh
        // at once instead of half a second later.
        m_updateInfoTimer = m_updateInfoLatency;
    }

    private void OnApplicationPause(bool pauseState)
    {
        if (m_itemData != null)
        {
            m_itemData.OnApplicationPause(pauseState);
        }
    }

    public void SetItemType(UIItemData data, UIImageList iconImage)
    {
        m_itemData = data;
        m_itemImageList = iconImage;
        RefreshData();
        CheckButtonState();
        RefreshAllText();
        m_itemData.SetItemIconImage(m_cellIcon, m_itemImageList);
        RefreshButtonState();
    }

    public void OnUseButtonClick()
    {
        if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SelectShopTableItem, m_itemData.itemType))
        {
            if (m_itemData.CheckItemUseable())
            {
                m_itemData.UseItem();
                m_itemData.RefreshData();
                RefreshButtonState();
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
                BlSingleton<StatisticsDataManager>.Instance.FileSave();
                BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false);
                CheckButtonState();
            }
        }
    }

    private void RefreshData()
    {
        // The type is saved before the refresh because RefreshData can change it, and the icon is
        // reloaded only when it did change.
        int itemType = (int)m_itemData.itemType;
        m_itemData.RefreshData();
        if (itemType != (int)m_itemData.itemType)
        {
            m_itemData.SetItemIconImage(m_cellIcon, m_itemImageList);
        }
    }

    private void CheckButtonState()
    {
        if (m_itemData != null)
        {
            m_itemData.CheckButtonState(m_cellButton);
        }
    }

    private void RefreshAllText()
    {
        RefreshNameText();
        RefreshExplainText();
    }

    private void RefreshNameText()
    {
        m_cellNameText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_itemData.ItemName(m_strBuilder));
    }

    private void RefreshExplainText()
    {
        m_cellExplainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, m_itemData.ItemExplain(m_strBuilder));
    }

    /// <summary>
    /// Text is set before layout so the layout step positions the current text; the Vector3 fields
    /// convert to the Vector2 parameters, dropping z.
    /// </summary>
    private void RefreshButtonState()
    {
        m_itemData.RefreshButtonText(m_strBuilder, m_cellButton);
        m_itemData.RefreshButtonState(m_buttonCurrencyIcon, m_cellButton, m_buttonValuePosition, m_buttonTitlePosition);
    }
}
