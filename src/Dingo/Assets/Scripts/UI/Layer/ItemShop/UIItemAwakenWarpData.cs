/*
 * Backs the item shop entry for the awaken-warp item, which is paid only in crystals. RefreshData
 * loads the crystal price from the system data table, and the text and button methods turn that
 * price and the skill board's state into button content. UseItem spends the crystals, locks the
 * shop and navigation buttons, and closes the current layer with SendEffectEvent as its callback.
 * That callback unlocks the buttons, activates the item skill through ItemManager and
 * synchronizes. m_bButtonInteraction is the shared flag that stops a second use from starting
 * before the callback runs.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemAwakenWarpData : UIItemData
{
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private ItemShopType m_itemType = ItemShopType.AwakenWarp;
    private int m_order;
    /// <summary>
    /// Default price, replaced by RefreshData with the SystemDataTable value; until that call the
    /// button text and checks use 250.
    /// </summary>
    private int m_requireGems = 250;
    /// <summary>
    /// Cleared by UseItem and set again by SendEffectEvent, so CheckItemUseable reports false while
    /// the layer is closing.
    /// </summary>
    private bool m_bButtonInteraction = true;

    public double AmountCurrency
    {
        get
        {
            return m_amountCurrency;
        }
        set
        {
            m_amountCurrency = value;
        }
    }
    public int ExponentCurrentcy
    {
        get
        {
            return m_exponentCurrency;
        }
        set
        {
            m_exponentCurrency = value;
        }
    }
    public int RequireGems
    {
        get
        {
            return m_requireGems;
        }
    }
    public ItemShopType itemType
    {
        get
        {
            return m_itemType;
        }
    }
    /// <summary>
    /// This item has no free tickets, so the count is always 0 and no ticket branch applies to it.
    /// </summary>
    public int TicketCount
    {
        get
        {
            return 0;
        }
    }
    /// <summary>
    /// The setter ignores its value, so the item always reports enabled.
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return true;
        }
        set
        {
        }
    }
    public int order
    {
        get
        {
            return m_order;
        }
        set
        {
            m_order = value;
        }
    }

    public UIItemAwakenWarpData()
    {
        // Looks up the price table record keyed one past the item type's enum value and stores its
        // order less one; a record order of 3 gives m_order 2.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
    }

    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm038"));
        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm039"));
        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        // While the awaken-warp effect is already on the board the button shows "0" instead of the
        // price, matching CheckItemUseable, which refuses a second activation.
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AwakenWarp))
        {
            strBuilder.Append("0");
        }
        else
        {
            strBuilder.Append(m_requireGems);
        }
        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        // The table value is truncated to an int by the cast.
        m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpCrystal).value;
    }

    public bool CheckItemUseable()
    {
        bool flag = true;
        // Use is refused when crystals fall short of the price, when the effect is already active,
        // or when a previous use is still waiting for its close callback.
        if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems 
            || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AwakenWarp) 
            || !m_bButtonInteraction)
        {
            flag = false;
        }
        return flag;
    }

    public bool CheckItemEnable()
    {
        return true;
    }

    public void UseItem()
    {
        // Crystal spending and both analytics events happen immediately, but the skill is only
        // activated later, in SendEffectEvent.
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
        BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
        TZAnalyticsManager.LogSpendCrystal(m_requireGems, 9);
        TZAnalyticsManager.LogSpendCrystal(m_requireGems, "phantomWarp");
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        // Closing the layer defers the effect until Close invokes the callback.
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(new UILayer.AnimationCallback(SendEffectEvent));
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        // The skill is activated only after the buttons are unlocked, and the save state is
        // synchronized afterwards.
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_AwakenWarp);
        BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }

    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm002"));
    }

    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // buttonTextPosition is a copy, so changing y here only affects the position assigned
        // below.
        buttonTextPosition.y = -9f;
        currencyIconImage.SetImageWithAlpha(0, 1f);
        button.ButtonText.alignment = TextAnchor.MiddleRight;
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // Index 0 marks a usable button and 1 an unusable one; this item never adds the ticket
        // offset.
        int imageIndex = 0;
        if (CheckItemUseable())
        {
            button.SetButtonInteractable(true, false);
        }
        else
        {
            button.SetButtonInteractable(false, false);
            imageIndex++;
        }
        button.ImageList.SetImage(imageIndex, false);
    }

    public void OnApplicationPause(bool pauseState)
    {
    }
}
