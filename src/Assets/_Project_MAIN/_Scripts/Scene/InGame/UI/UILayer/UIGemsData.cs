/*
 * Holds one gem pack's display data: the constructor reads the pack's price record from the price
 * table and builds the name and explanation strings. The store price text is fetched lazily from
 * the Soomla store the first time PriceWithMarketCode is read. The price table is always queried
 * for Market.Google, using the product ID plus one as the record ID.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Soomla.Store;

public class UIGemsData
{

    string m_priceId;

    int m_gemValue;
    string m_gemName;
    string m_gemExplain;

    TZStoreAsset.ProductID  m_currencyPackListIndex;
    PriceDataTableRecord    m_gemDataRecord;
    CrystalType             m_crystalType;
    int                     m_order;

    float                   m_price = 999.99f;
    string                  m_priceWithMarketCode = string.Empty;

    public UIGemsData(TZStoreAsset.ProductID currencyPackListIndex, CrystalType type, string priceId)
    {
        m_crystalType = type;
        m_currencyPackListIndex = currencyPackListIndex;
        
        // Product IDs are zero-based while price record IDs start at 1, so product 0 reads record
        // 1.
        int priceDataID = (int)currencyPackListIndex + 1;
        Market marketInUse = Market.Google;
        PriceDataTableRecord gemRecord = BlSingleton<PriceDataTable>.Instance.Get(marketInUse, priceDataID);

        m_gemDataRecord = gemRecord;
        m_gemValue = gemRecord.crystalAmountFinal;
        m_gemName = string.Format("{0} {1}", m_gemValue, BlSingleton<StringDataTable>.Instance.Get("itm012"));
        // Stored zero-based, so a record order of 1 becomes 0.
        m_order = gemRecord.order - 1;

        string gemExplainBonus = string.Empty;
        // The bonus line is added only for a positive bonus rate; otherwise the explanation is the
        // itm013 string alone.
        if (gemRecord.crystalBonusRate > 0f)
        {
            gemExplainBonus = string.Format(BlSingleton<StringDataTable>.Instance.Get("itm014"), gemRecord.crystalBonusRate) + "\n";
        }

        m_gemExplain = string.Format("{0}{1}", gemExplainBonus, BlSingleton<StringDataTable>.Instance.Get("itm013"));
        m_priceId = priceId;
    }


    public float Price
    {
        get
        {
            return m_price;
        }
    }
    
    public string PriceID
    {
        get
        {
            return m_priceId;
        }
    }

    public string PriceWithMarketCode
    {
        get
        {
            // Empty means not yet fetched; once a non-empty string is stored, it is reused on
            // every later read.
            if (m_priceWithMarketCode.Length == 0)
            {
                Soomla.Store.PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(m_priceId);
                
                // The purchase type is cast to PurchaseWithMarket, so the item for m_priceId must
                // be bought with market currency.
                MarketItem marketItem = ((PurchaseWithMarket)item.PurchaseType).MarketItem;

                if (marketItem.MarketPriceAndCurrency.Length > 0)
                {
                    m_priceWithMarketCode = marketItem.MarketPriceAndCurrency;
                }
                else
                {
                    // Without a localized price string, the raw price is shown with two decimals
                    // and no currency sign, e.g. 0.99 becomes "0.99".
                    m_priceWithMarketCode = string.Format("{0:F2}", marketItem.Price);
                }
            }
            return m_priceWithMarketCode;
            
        }
    }

    public int GettingGem
    {
        get
        {
            return m_gemValue;
        }
    }

    public string GemName
    {
        get
        {
            return m_gemName;
        }
    }
    public string GemExplain
    {
        get
        {
            return m_gemExplain;
        }
    }
    public TZStoreAsset.ProductID CurrencyPackListIndex
    {
        get
        {
            return m_currencyPackListIndex;
        }
    }

    public PriceDataTableRecord GemDataRecord
    {
        get
        {
            return m_gemDataRecord;
        }
    }

    public CrystalType crystalType
    {
        get
        {
            return m_crystalType;
        }
    }

    public int order
    {
        get
        {
            return m_order;
        }
    }
}
