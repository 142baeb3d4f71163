/*
 * Drives the item-shop layer. It owns a scrolling BlTable of item cells, shows the crystal balance
 * and a fixed explanation line, and offers helpers to find a cell or its button by item type and
 * to scroll the table. OnAwake fetches the table and its table user from child objects, and must
 * run before the lookup and scroll helpers that use them. The table's state is written to a memory
 * stream on level exit and read back on enter, and the layer deactivates its own object once a
 * close finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItemShopLayer : UILayer
{
    public Text                         m_gemsText      = null;

    [SerializeField]
    private Text                        m_explainText = null;

    /// <summary>
    /// Seconds between balance refreshes. m_updateTime starts equal to it, so the first OnUpdate
    /// refreshes at once.
    /// </summary>
    private float                       m_updateLatency = 1f;
    private float                       m_updateTime = 1f;
     
    private BlTable                     m_table = null;
    private UIItemShopTableUser         m_tableUser = null;
    
    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.ItemShop;
    }

	protected override UILayer.SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override UILayer.SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }
    
    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        // Rewinds the stream so the table reads from its start, matching the rewind before saving
        // in OnLevelExit.
        memoryStream.SeekToBegin();
        m_table.LoadTableAllInfo(memoryStream);
    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        m_table.SaveTableAllInfo(memoryStream);
    }

    protected override void OnAwake()
    {
        m_table = GetComponentInChildren<BlTable>();
        m_tableUser = GetComponentInChildren<UIItemShopTableUser>();

        RefreshCurrency();
        RefreshExplainText();

        // Adds to the layer's callback chain so a finished close also deactivates this object.
        m_callBack += ItemShopCallBack;
    }
    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;

        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();
            // Subtracting instead of zeroing keeps the overshoot, so 1.03 becomes 0.03 and
            // refreshes average one per interval.
            m_updateTime -= m_updateLatency;
        }
    }

    public void RefreshCurrency()
    {
        if (m_gemsText != null)
        {
            m_gemsText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get().ToString());
        }
    }

    public void RefreshExplainText()
    {
        if (m_explainText != null)
        {
            m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm022"));
        }
    }
    
    protected override void Disable()
    {
        // Setting the timer to the interval makes the first OnUpdate after re-enabling refresh the
        // balance immediately.
        m_updateTime = m_updateLatency;
    }

    protected void ItemShopCallBack(UILayer layer, UILayer.EventLayer eventLayer)
    {
        switch(eventLayer)
        {
            case UILayer.EventLayer.Closed:
            {
                // Hides the layer's object once the closing animation has reported Closed.
                m_rectTransform.gameObject.SetActive(false);
                break;
            }
        }
    }

    public RectTransform GetItemDataTransform(ItemShopType itemType)
    {
        RectTransform dataTransform = null;

        if (m_table != null)
        {
            List<BlTableCell> cellList = m_table.CellList;

            // Linear scan that returns the first cell whose data matches the type, or null if none
            // matches or the table is missing.
            for (int i = 0, size = cellList.Count; i < size; ++i)
            {
                RectTransform itemTransform = cellList[i].DataTransform;

                UIItemCellData itemData = itemTransform.GetComponent<UIItemCellData>();

                if (itemData != null && itemData.ItemData.itemType == itemType)
                {
                    dataTransform = itemTransform; 
                    break;
                }
            }
        }

        return dataTransform;
    }

    public RectTransform GetButtonTransformAboutItemCell(ItemShopType itemType)
    {
        // get item cell
        RectTransform dataTransform = GetItemDataTransform(itemType);
        // Stays null when no cell matches the type; otherwise it is the first Button found under
        // the cell.
        RectTransform buttonTransform = null;
        
        if (dataTransform != null)
        {
            // get button
            buttonTransform = dataTransform.GetComponentInChildren<Button>().GetComponent<RectTransform>();
        }

        return buttonTransform;
    }

    private Vector2 GetItemCellSizeByIndex(int cellIndex)
    {
        // Offset to a cell is (prefab size + spacing) times its index. For example, height 120,
        // spacing 10 and index 3 give 390. Both axes are scaled.
        Vector2 cellSize = m_tableUser.m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta;
        
        cellSize += m_tableUser.DistanceOfBetweenCell();
        cellSize *= cellIndex;

        return cellSize;
    }

    public void SetForceOffsetPosition()
    {
        // Jumps the table straight to the first crystal-list cell, using the offset computed from
        // its index.
        int startIndex = m_tableUser.startCrystalListIndex;
        SetForceOffsetPosition(GetItemCellSizeByIndex(startIndex));
    }

    public void SetForceOffsetPosition(int cellIndex)
    {
        m_table.SetForceOffsetPosition(cellIndex);
    }

    public void SetForceOffsetPosition(Vector2 offsetPosition)
    {
        m_table.SetForceOffsetPosition(offsetPosition);
    }

    public void SetScrollPosition(Vector2 distance, float velocityMultiply)
    {
        m_table.SetForceScrolling(distance, velocityMultiply);
    }

    public void SetScrollPosition(int cellIndex, float velocityMultiply)
    {
        // Converts a cell index into a scroll distance with the same size formula before
        // scrolling.
        SetScrollPosition(GetItemCellSizeByIndex(cellIndex), velocityMultiply);
    }
}
