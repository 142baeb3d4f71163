/*
 * Implements the shop entry for an enzyme buff that the player earns by watching a video
 * advertisement. Using the item shows the ad, and the callback registered for it activates the
 * buff only when the ad finishes; a skipped or failed ad only restores state. While an ad is
 * running, m_bButtonInteraction is false, sound is muted and the game is paused, and
 * StartWatchAdvertisement and EndWatchAdvertisement set and undo these as a pair. The texts, the
 * button layout and the useability check all depend on whether the buff effect is already active.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemEnzymeBuffData : UIItemData
{
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private int m_bDuration;
    private double m_buffMultiply;
    /// <summary>
    /// The enum value of this type indexes the icon list in SetItemIconImage and selects the price
    /// record in the constructor.
    /// </summary>
    private ItemShopType m_itemType = ItemShopType.EnzymeBuffWithAd;
    private int m_order;
    private int m_requireGems = 100;
    /// <summary>
    /// Cleared while an ad is in progress, so CheckItemUseable returns false and the button cannot
    /// start a second ad.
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
            return 0;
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

    public UIItemEnzymeBuffData()
    {
        // The price record is read at the type value plus one, and its order is shifted down by
        // one, e.g. if the type value were 3, record 4 would be read and an order of 2 would
        // become 1.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
    }

    public void OnApplicationPause(bool pauseState)
    {
    }

    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm046"));
        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
        {
            // The format gets the duration and the multiplier as a percentage, so 1.5 gives 150;
            // while the buff is active, only the percentage is passed.
            strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm047"), this.m_bDuration, this.m_buffMultiply*100);
        }
        else
        {
            strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm048"), this.m_buffMultiply*100);
        }
        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        // Both values are reread from the system table on every refresh, and the duration is
        // truncated to an int.
        this.m_bDuration = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffDuration).value;
        this.m_buffMultiply = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffMultiplier).value;
    }

    public bool CheckItemUseable()
    {
        bool flag = true;
        // The item is useable only when no buff is running, a video is ready and no ad is already
        // in progress.
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff) 
            || !BlSingleton<TZAdvertiseManager>.Instance.IsVideoContentReady()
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
        if (BlSingleton<TZAdvertiseManager>.Instance.IsVideoContentReady())
        {
            // The watch state and the callback are set up before ShowVideo, so a result reported
            // by the ad finds the callback registered.
            StartWatchAdvertisement();
            BlSingleton<TZAdvertiseManager>.Instance.IsShowing = true;
            BlSingleton<TZAdvertiseManager>.Instance.ShowVideo();
        }
    }

    private void AdvertiseResultStateCallback(BlAdvertiseCallbackInfo callbackInfo)
    {
        // Each listed outcome clears IsShowing and ends the watch state; only FinishAds logs
        // analytics and activates the buff, and any other message leaves the watch state in place.
        switch (callbackInfo.message)
        {
            case BlAdvertiseCallbackInfo.AdsMessage.FinishAds:
                BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
                EndWatchAdvertisement();
                TZAnalyticsManager.LogItemShopEnzymeBuff();
                BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_EnzymeBuff);
                break;
            case BlAdvertiseCallbackInfo.AdsMessage.SkippedAds:
                BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
                EndWatchAdvertisement();
                break;
            case BlAdvertiseCallbackInfo.AdsMessage.ErrorAdsWithString:
                BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
                EndWatchAdvertisement();
                break;
        }
    }

    private void StartWatchAdvertisement()
    {
        m_bButtonInteraction = false;
        UIInGameLoadingController.Show();
        BlSingleton<TZAdvertiseManager>.Instance.RegisterAdsStateCallback(new BlAdvertiseManager.AdvertiseStateCallback(AdvertiseResultStateCallback));
        BlSoundManager.Instance.MasterVolume = 0f;
        BlSystemInfo.PauseOn();
    }

    private void EndWatchAdvertisement()
    {
        m_bButtonInteraction = true;
        UIInGameLoadingController.Hide();
        // Passes a new delegate for the same method as the one given to RegisterAdsStateCallback
        // in StartWatchAdvertisement.
        BlSingleton<TZAdvertiseManager>.Instance.UnregisterAdsStateCallback(new BlAdvertiseManager.AdvertiseStateCallback(AdvertiseResultStateCallback));
        BlSoundManager.Instance.MasterVolume = 1f;
        BlSystemInfo.PauseOff();
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }

    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonTitleText());
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
    }

    private string ItemButtonTitleText()
    {
        string title;
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
        {
            title = BlSingleton<StringDataTable>.Instance.Get("itm049");
        }
        else
        {
            title = BlSingleton<StringDataTable>.Instance.Get("itm052");
        }
        return title;
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
        {
            float value = BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.RemainingTime(HeroSkill.Type.Item_EnzymeBuff);
            // The remaining time is divided by 60 and printed without decimals, e.g. 150 becomes
            // 2.5 and is shown as a whole number.
            value /= 60f;
            strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm050"), value.ToString("0"));
        }
        else
        {
            strBuilder.Append(string.Empty);
        }
        return strBuilder.ToString();
    }

    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // The positions are value copies, so these changes do not reach the caller's fields; the
        // button text is always placed at y -12.
        buttonTextPosition.y = -12f;
        button.ButtonText.alignment = TextAnchor.MiddleCenter;
        button.buttonTextTM.localPosition = buttonTextPosition;
        if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
        {
            // With no active buff the title moves to (-2, 2); with an active buff it keeps the
            // position passed in.
            buttonTitlePosition.x = -2f;
            buttonTitlePosition.y = 2f;
        }
        button.secondTextTM.localPosition = buttonTitlePosition;
        currencyIconImage.SetImageWithAlpha(0, 0f);
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // Image 4 is shown for a useable button and image 5 for an unusable one.
        int imageIndex = 4;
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
}
