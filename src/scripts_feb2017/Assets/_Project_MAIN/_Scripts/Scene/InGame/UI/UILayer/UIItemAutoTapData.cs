/*
 * Item-shop entry for the auto-tap item: RefreshData loads the crystal cost from the system table
 * and the free-ticket count from the save data, and the display and state methods build the button
 * from those values. Free tickets are spent before crystals. UseItem pays, locks this entry and
 * the GNB buttons, and closes the current layer; the close callback SendEffectEvent then unlocks
 * them, activates the auto-tapping skill and synchronizes. Until RefreshData runs, the cost is the
 * initial 100 and the ticket count is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;

public class UIItemAutoTapData : UIItemData
{

    double m_amountCurrency;
    int m_exponentCurrency;

    int m_requireGems = 100;
    int m_ticket;
    int m_order;
    ItemShopType m_itemType = ItemShopType.AutoTap;

    /// <summary>
    /// Cleared by UseItem and set again by SendEffectEvent, so the item cannot be used again while
    /// the layer is closing.
    /// </summary>
    bool m_bButtonInteraction = true;


    public UIItemAutoTapData()
    {
        // Item price record IDs are the item type plus one, read for Market.Google, and the order
        // is stored zero-based.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
    }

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
    public int TicketCount
    {
        get
        {
            return m_ticket;
        }
    }

    public bool IsEnable
    {
        get
        {
            return true;
        }
        set
        { }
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

    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm024"));
        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm030"),
                                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Value).value,
                                            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Duration).value);

        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        // A ticket wins over everything, e.g. "itm037 x 2"; otherwise an already running auto-tap
        // shows 0, and only then the crystal cost is shown.
        if (m_ticket > 0)
        {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        }
        else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping))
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
        SystemDataTableRecord dataRecord = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_RequiredCrystal);

        m_requireGems = (int)dataRecord.value;

        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.AutoTap);
    }


    public bool CheckItemUseable()
    {       
        bool result = true;      

        // Unusable when there are too few crystals and no ticket, when auto-tapping is already
        // active, or while a previous use is still closing; e.g. 80 crystals against a cost of 100
        // is still usable with one ticket.
        if ( ((BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems) && (m_ticket == 0))
            || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping)
            || !m_bButtonInteraction)
        {
            result = false;
        }
        return result;
    }
    public bool CheckItemEnable()
    {
        return true;
    }
    public void UseItem()
    {
        if (m_ticket > 0)
        {
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.AutoTap);
            // The count is read back from the save data after using a ticket so the next display
            // matches it.
            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.AutoTap);

            TZAnalyticsManager.LogUsedTicketEvent((int)m_itemType);
        }
        else
        {
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
            TZAnalyticsManager.LogSpendCrystal(m_requireGems, (int)m_itemType);
            // Spending is logged twice, once with the item type number and once with a name.
            TZAnalyticsManager.LogSpendCrystal(m_requireGems, "autoTap");
        }

        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;

        // The effect is applied only after the layer finishes closing, through the callback.
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);

        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;

        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_AutoTapping);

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
        // buttonTextPosition is a copy, so changing its y here only affects the position set
        // below.
        TextAnchor anchor = TextAnchor.MiddleRight;
        buttonTextPosition.y = -9.0f;

        if (m_ticket > 0)
        {
            // With a ticket, the currency icon is made fully transparent and the text is centred
            // and lowered, since the label shows the ticket count instead of a crystal price.
            currencyIconImage.SetImageWithAlpha(0, 0.0f);
            anchor = TextAnchor.MiddleCenter;
            buttonTextPosition.y = -12.0f;

        }
        else
        {
            currencyIconImage.SetImageWithAlpha(0, 1.0f);

        }
        button.ButtonText.alignment = anchor;

        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        int imageListIndex = 0;
        //button 상태세팅
        if (CheckItemUseable())
        {
            button.SetButtonInteractable(true, false);
        }
        else
        {
            button.SetButtonInteractable(false, false);
            // Image index is 0 when usable and 1 when unusable, plus 2 when a ticket is held, so
            // an unusable entry with a ticket shows image 3.
            imageListIndex++;
        }

        if (m_ticket > 0)
        {
            imageListIndex += 2;
        }
        button.ImageList.SetImage(imageListIndex, false, 1.0f);

    }

    public void OnApplicationPause(bool pauseState)
    {
    }

}
