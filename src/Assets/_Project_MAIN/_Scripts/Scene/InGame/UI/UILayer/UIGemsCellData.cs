/*
 * Fills one gem-shop cell from a UIGemsData: SetItemType stores the data, the icon list and the
 * purchase module, then writes the price button text, the name and explanation texts, the icon and
 * the sale and info tags. Awake must run first, because it picks the icon and text components by
 * their position in the child hierarchy. When the price record's event is valid, the name shows
 * the base amount with a strike line sized to it, followed by the boosted total. The buy button
 * hands the stored data to the purchase module.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGemsCellData : MonoBehaviour
{
    Image           m_cellIcon;
    public Image    m_cellSaleTag;
    public UIImageList m_cellInfoTag;
    public UIStrikeLine m_strikeLine;

    Text            m_cellNameText;
    Text            m_cellExplainText;
    public UIDoubleTextButton m_cellButton;
    UIImageList     m_itemImageList;

    UIGemsData      m_gemsData;
    TZSoomla        m_iapModule;
    void Awake()
    {
        // Takes index 2 of GetComponentsInChildren, which also counts an Image on this object
        // itself, so reordering the prefab's children changes which Image becomes the icon.
        m_cellIcon                  = GetComponentsInChildren<Image>()[2];
        Text [] cellText            = GetComponentsInChildren<Text>();
        // The first Text found is taken as the name and the second as the explanation.
        m_cellNameText              = cellText[0];
        m_cellExplainText           = cellText[1];
    }
    void Start()
    {
        m_cellButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
    }
    public void SetItemType(UIImageList iconImage, UIGemsData gemsData, TZSoomla iapModule)
    {
        m_itemImageList     = iconImage;
        m_gemsData              = gemsData;
        m_iapModule             = iapModule;

        RefrshGemPriceText();

        RefreshCellNameText();
        RefreshCellExplainText();
        
        // The crystal type's integer value selects the sprite, so the image list must be ordered
        // by that enum.
        m_cellIcon.sprite = m_itemImageList.Images[(int)gemsData.crystalType];

        CheckCellTag();
    }
    public void OnBuyButtonClick()
    {
        if (!(BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc)))
            return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);
        m_iapModule.BuyButtonClicked(m_gemsData);
    }
    void CheckCellTag()
    {
        PriceDataTableRecord record = m_gemsData.GemDataRecord;
        m_cellSaleTag.gameObject.SetActive(record.eventValid);

        int iconIndex = record.tagIdentifier;

        // None and Best both hide the info tag; any other tag shows image tagIdentifier − 1, so a
        // tag value of 3 shows image 2.
        if(iconIndex == (int)PriceDataTable.Tag.None || iconIndex == (int)PriceDataTable.Tag.Best)
        {
            m_cellInfoTag.gameObject.SetActive(false);

        }
        else
        {
            m_cellInfoTag.gameObject.SetActive(true);
            m_cellInfoTag.SetImage( (iconIndex - 1), false, 1.0f);
        }
    }

    void RefreshCellNameText()
    {
        float textWidth = m_strikeLine.length;

        string cellNameString;
        if (m_gemsData.GemDataRecord.eventValid)
        {
            cellNameString = m_gemsData.GemDataRecord.crystalAmountFinal.ToString();
            m_cellNameText.text = cellNameString;
            // The base amount is written plain first only to measure its preferred width, so the
            // strike line covers exactly that number before the coloured total is appended.
            textWidth = m_cellNameText.preferredWidth;

            // Example: 100 final crystals plus a 20 event bonus shows "100" struck through,
            // followed by 120 in orange.
            int totalCrystalAmount = m_gemsData.GemDataRecord.eventCrystalBonusAmount + m_gemsData.GemDataRecord.crystalAmountFinal;
            cellNameString += string.Format(" <color=#FF6503FF>{0:0} {1}</color>", totalCrystalAmount, BlSingleton<StringDataTable>.Instance.Get("itm012"));
        }
        else
        {
            cellNameString = m_gemsData.GemName;
            // Zero length collapses the strike line when no event is running.
            textWidth = 0.0f;
        }

        m_cellNameText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, cellNameString);
        m_strikeLine.length = textWidth;
    }

    void RefreshCellExplainText()
    {
        string cellExplainString;     

        if (m_gemsData.GemDataRecord.eventValid)
        {
            string gemBonusString = string.Format("{0} <color=#FF6503FF>+ {1}</color>", m_gemsData.GemDataRecord.crystalBonusRate, m_gemsData.GemDataRecord.eventRate);
            gemBonusString = string.Format(BlSingleton<StringDataTable>.Instance.Get("itm014"), gemBonusString);

            cellExplainString = string.Format("{0}\n{1}", gemBonusString, BlSingleton<StringDataTable>.Instance.Get("itm013"));
        }
        else
        {
            cellExplainString = m_gemsData.GemExplain;
        }

        m_cellExplainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, cellExplainString);
    }

    void RefrshGemPriceText()
    {
        string gemPrice = m_gemsData.PriceWithMarketCode;

        // Everything before the first "$" is dropped when the sign is not already at the start, so
        // "US$0.99" becomes "$0.99"; a price with no "$", or one starting with it, is shown
        // unchanged.
        int firstIndexOfKorDollarSign = gemPrice.IndexOf("$");
        if (firstIndexOfKorDollarSign > 0)
        {
            gemPrice = gemPrice.Remove(0, firstIndexOfKorDollarSign);
        }

        m_cellButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, gemPrice);
    }
}
