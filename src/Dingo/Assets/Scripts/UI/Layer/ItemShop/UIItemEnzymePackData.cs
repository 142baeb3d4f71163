/*
 * Backs the item shop entry for the enzyme pack, which passes a tier-based amount to the scene and
 * can be paid with a free ticket or with crystals. RefreshData reads the current tier's amount and
 * exponent and the ticket count from save data. The explanation, the button text and the button
 * state methods all branch on that cached ticket count. UseItem consumes a ticket when one exists
 * and otherwise crystals, then locks the buttons and closes the layer. SendEffectEvent, run as the
 * close callback, unlocks the buttons and hands the amount and exponent to the scene handler.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemEnzymePackData : UIItemData
{
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private ItemShopType m_itemType;
    /// <summary>
    /// Free ticket count, cached by RefreshData and re-read after UseItem spends one; any positive
    /// value makes a ticket the payment.
    /// </summary>
    private int m_ticket;
    private int m_order;
    /// <summary>
    /// Fixed crystal price; no method here changes it.
    /// </summary>
    private int m_requireGems = 100;
    /// <summary>
    /// Cleared by UseItem and restored by SendEffectEvent, so the item cannot be used again while
    /// the layer close is pending.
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

    public UIItemEnzymePackData()
    {
        // Uses the same key and order shift as the other shop items: the record at item type plus
        // one, and its order minus one.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
    }

    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm004"));
        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        // ExpMarkDataTable combines the stored amount and exponent into one display string, which
        // fills the placeholder of the localized explanation text.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm008"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_amountCurrency, m_exponentCurrency));
        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        // With tickets, the label is the localized ticket text followed by " x " and the count,
        // such as "<text> x 2"; otherwise it is just the crystal price.
        if (m_ticket > 0)
        {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        }
        else
        {
            strBuilder.Append(m_requireGems);
        }
        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        // The record is keyed by the current tier cast to int, so the amount and exponent follow
        // stage progress.
        GNBDataTableItemEnzymePackRecord record = BlSingleton<GNBDataTableItemEnzymePack>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
        m_amountCurrency = record.value;
        m_exponentCurrency = record.exponent;
        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.EnzymePack);
    }

    public bool CheckItemUseable()
    {
        bool flag = true;
        // A ticket makes the item usable even with too few crystals; use is refused only when both
        // are lacking, or while a previous use awaits its callback.
        if ((BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0) 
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
        if (m_ticket > 0)
        {
            // Tickets take priority over crystals; after one is spent, the count is re-read from
            // save data instead of being decremented locally.
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.EnzymePack);
            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.EnzymePack);
            TZAnalyticsManager.LogUsedTicketEvent((int)ItemShopType.EnzymePack);
        }
        else
        {
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
            TZAnalyticsManager.LogSpendCrystal(m_requireGems, 0);
            TZAnalyticsManager.LogSpendCrystal(m_requireGems, "enzymePack");
        }
        // From here on, both payment paths share the same lock and layer close.
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(new UILayer.AnimationCallback(SendEffectEvent));
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        // Passes whatever amount and exponent the fields hold when the callback runs, as last set
        // by RefreshData.
        TZSceneHelper.Scene().ItemTempEventHandler_EnzymePack(m_amountCurrency, m_exponentCurrency);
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
        buttonTextPosition.y = -9f;
        // Ticket mode hides the crystal icon, centers the text and lowers it to -12; crystal mode
        // shows the icon and right-aligns the price at -9.
        if (m_ticket > 0)
        {
            currencyIconImage.SetImageWithAlpha(0, 0f);
            button.ButtonText.alignment = TextAnchor.MiddleCenter;
            buttonTextPosition.y = -12f;
        }
        else
        {
            currencyIconImage.SetImageWithAlpha(0, 1f);
            button.ButtonText.alignment = TextAnchor.MiddleRight;
        }
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // The index packs two states: plus 1 when not usable and plus 2 when paying by ticket, so
        // a ticket with a pending use gives 3.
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
        if (m_ticket > 0)
        {
            imageIndex += 2;
        }
        button.ImageList.SetImage(imageIndex, false);
    }

    public void OnApplicationPause(bool pauseState)
    {
    }
}
