/*
 * Backs one item-shop cell for the offline enzyme boost. It reads the cost and free tickets from
 * data tables and save data, builds the cell's texts, and decides whether its button may be
 * pressed. RefreshData should run before the text and state methods, since they read the cost and
 * ticket count it loads. UseItem pays with a ticket or crystals, locks the buttons and closes the
 * current layer. The boost is activated and the lock lifted only when SendEffectEvent runs as the
 * close callback.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemOfflineEnzymeData : UIItemData
{
    private double m_amountCurrency = 0;
    private int m_exponentCurrency = 0;
    /// <summary>
    /// Default cost, used until RefreshData replaces it with the table value.
    /// </summary>
    private int m_requireGems = 100;
    /// <summary>
    /// Free tickets for this item type, as of the last RefreshData or UseItem; while above zero a
    /// ticket is spent instead of crystals.
    /// </summary>
    private int m_ticket = 0;
    private int m_order = 0;
    private ItemShopType m_itemType = ItemShopType.IncreaseOfflineEnzyme;
    /// <summary>
    /// Cleared by UseItem and set again by SendEffectEvent, so CheckItemUseable reports false while
    /// the layer is closing after a purchase.
    /// </summary>
    private bool m_bButtonInteraction = true;

    public double AmountCurrency
    {
        get { return m_amountCurrency; }
        set { m_amountCurrency = value; }
    }

    public int ExponentCurrentcy
    {
        get { return m_exponentCurrency; }
        set { m_exponentCurrency = value; }
    }

    public int RequireGems
    {
        get { return m_requireGems; }
    }

    public ItemShopType itemType
    {
        get { return m_itemType; }
    }

    public int TicketCount
    {
        get { return m_ticket; }
    }

    public bool IsEnable
    {
        // Always reports true and ignores writes.
        get { return true; } 
        set {}
    }
 
    public int order
    {
        get { return m_order; } 
        set { m_order = value; }
    }
    
    public UIItemOfflineEnzymeData()
    {
        // The price table is keyed one above the item type's value, and the record's order is
        // shifted down by one; for example a record with order 5 gives m_order 4.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).order - 1;
    }

    public string ItemName(StringBuilder strBuilder)
    {
        // Clears the shared builder so text from an earlier call does not remain.
        strBuilder.Length = 0;

        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm026"));

        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        
        // The table value is multiplied by 100 before formatting, so a stored 0.2 is shown as 20.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm032"), (BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseOfflineEnzyme_Value).value * 100));

        strBuilder.AppendLine();

        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm035"));

        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        // A ticket label with its count wins over the price, so with 3 tickets the text ends in "
        // x 3". Without tickets the text is "0" while the boost is already active, and the crystal
        // cost otherwise.
        if (m_ticket > 0)
        {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        }
        else
        {
            if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseOfflineEnzyme))
            {
                strBuilder.Append("0");
            }
            else
            {
                strBuilder.Append(m_requireGems);
            }
        }

        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        SystemDataTableRecord temp_record = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseOfflineEnzyme_RequiredCrystal);
        // Any fractional part of the table value is dropped by the cast.
        m_requireGems = (int)temp_record.value;

        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.IncreaseOfflineEnzyme);
    }

    public bool CheckItemUseable()
    {
        bool isUseable = true;

        // Not usable when crystals fall short of the cost and no ticket is held, when the boost is
        // already active, or while a purchase waits on its close callback. Holding a ticket lets a
        // player with too few crystals still use the item.
        if ((BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0)
            || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseOfflineEnzyme)
            || !m_bButtonInteraction)
        {
            isUseable = false;
        }

        return isUseable;
    }

    public bool CheckItemEnable()
    {
        return true;
    }

    public void UseItem()
    {
        if (m_ticket > 0)
        {
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.IncreaseOfflineEnzyme);
            // Re-reads the count from save data instead of decrementing, so m_ticket matches what
            // UsedTicket stored.
            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.IncreaseOfflineEnzyme);

            TZAnalyticsManager.LogUsedTicketEvent((int)ItemShopType.IncreaseOfflineEnzyme);
        }
        else
        {
            // The crystal balance is checked in CheckItemUseable, not here.
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);

            TZAnalyticsManager.LogSpendCrystal(m_requireGems, (int)ItemShopType.IncreaseOfflineEnzyme);
            // The spend is logged twice: once keyed by the item type number and once by a name
            // string.
            TZAnalyticsManager.LogSpendCrystal(m_requireGems, "increaseOfflineEnzyme");
        }

        // Locks this item and the GNB buttons before closing, so no second purchase can start
        // until SendEffectEvent unlocks them.
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;

        // Activation is deferred: SendEffectEvent is handed to Close and runs only when Close
        // invokes it.
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);

        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    private void SendEffectEvent()
    {
        // Unlocks first, then activates the boost through ItemManager and synchronizes state.
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;

        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_IncreaseOfflineEnzyme);

        BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        // The sprite list is indexed by the item type's enum value, so its order must follow
        // ItemShopType.
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm002"));
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // buttonTextPosition is a struct copy, so these changes reach only the label's
        // localPosition below and not the caller's value. The ticket case hides the crystal icon,
        // centres the label and moves it from -9 to -12.
        buttonTextPosition.y = -9f;

        if (m_ticket > 0)
        {
            currencyIconImage.SetImageWithAlpha(0, 0f);

            button.ButtonText.alignment = TextAnchor.MiddleCenter;

            buttonTextPosition.y = -12f;
        }
        else
        {
            currencyIconImage.SetImageWithAlpha(0, 1f);

            button.ButtonText.alignment = TextAnchor.MiddleLeft;
        }

        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }

	public void CheckButtonState(UIDoubleTextButton button)
    {
        // The sprite index combines two flags: +1 when not usable and +2 when a ticket is held,
        // giving 0 to 3. For example, an unusable item with a ticket shows sprite 3.
        int imageIndex = 0;

        if (CheckItemUseable())
        {
            button.SetButtonInteractable(true);
        }
        else
        {
            button.SetButtonInteractable(false);

            imageIndex += 1;
        }

        if (m_ticket > 0)
        {
            imageIndex += 2;
        }

        button.ImageList.SetImage(imageIndex);
    }

    public void OnApplicationPause(bool pauseState)
    {
    }
}
