/*
 * Feeds a BlTable scrolling list of shop rows: item rows followed by crystal purchase rows. Awake
 * builds both data lists, adds a background, and registers each row's size and stacked position
 * with the table. The table then calls back through the BlITableUser methods. PreUpdateCellList
 * drops item entries whose CheckItemEnable is false and closes the gaps in their order values.
 * CellDataAtIndex maps a table index to an item or crystal row, reusing cell views from two pools
 * through GetUsableNode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIItemShopTableUser : MonoBehaviour, BlITableUser
{
	public GameObject				m_cellItemDataPrefab;
	public GameObject				m_cellGemDataPrefab;
	public GameObject				m_cellItemBackgroundPrefab;

	[SerializeField]
	private UIImageList				m_itemImageList;
	[SerializeField]
	private UIImageList				m_crystalImageList;

	/// <summary>
	/// Item rows; entries are removed by PreUpdateCellList, and each entry's order field gives its
	/// row offset from m_startItemListIndex.
	/// </summary>
	private List<UIItemData>		m_itemData;
	private int						m_startItemListIndex;

	private int						m_itemCount;
	private int						m_crystalCount;

	private List<UIGemsData>		m_crystalData;
	private int						m_startCrystalListIndex;

	/// <summary>
	/// When true, CellDataAtIndex refills a cell even if it already shows the requested index.
	/// </summary>
	private bool					m_bForceUpdate;

	private TZSoomla				m_iapModule;
	private BlTable					m_table;

	public int						startItemListIndex { get { return m_startItemListIndex; } }
	public int						startCrystalListIndex { get { return m_startCrystalListIndex; } }

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		m_table =  GetComponentInChildren<BlTable>();
		
		m_itemData = new List<UIItemData>();
		m_itemData.Add(new UIItemEnzymePackData());
		m_itemData.Add(new UIItemGoldPackData());
		m_itemData.Add(new UIItemEraserData());
		m_itemData.Add(new UIItemResetSkillsData());
		m_itemData.Add(new UIItemMagazineData());
		m_itemData.Add(new UIItemAutoTapData());
		m_itemData.Add(new UIItemReloadTimeData());
		m_itemData.Add(new UIItemOfflineEnzymeData());
		m_itemData.Add(new UIItemGoldProductData());
		m_itemData.Add(new UIItemSpecialAmmoData());
		m_itemData.Add(new UIItemAwakenWarpData());
		m_itemData.Add(new UIItemLikeRewardData());
		m_itemData.Add(new UIItemEnzymeBuffData());
	
		m_itemCount = m_itemData.Count; 

		m_startCrystalListIndex = m_itemCount - 1;

		m_crystalData = new List<UIGemsData>();
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER02_PRODUCT, CrystalType.Crystal_2, "crystal02"));
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER05_PRODUCT, CrystalType.Crystal_5, "crystal05"));
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER10_PRODUCT, CrystalType.Crystal_10, "crystal10"));
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER25_PRODUCT, CrystalType.Crystal_25, "crystal25"));
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER50_PRODUCT, CrystalType.Crystal_50, "crystal50"));
		m_crystalData.Add(new UIGemsData(TZStoreAsset.ProductID.TIER60_PRODUCT, CrystalType.Crystal_60, "crystal60"));

		m_crystalCount = m_crystalData.Count; 
		// Handed to each gem cell in SetGemCellData; FindObjectOfType returns null if no TZSoomla
		// exists in the scene.
		m_iapModule = FindObjectOfType<TZSoomla>();
		
		AddItemBackgroundCell();
			
		InitializeCellInfo();
	}

	/// <summary>
	/// Initializes the cell info.
	/// </summary>				
	void InitializeCellInfo()
	{
		// 上から置いていく
		Vector2 relativePosition = Vector2.zero;
		// Rows are stacked top to bottom: each row's size is its prefab sizeDelta plus the 5-unit
		// gap, and its position is the running sum of the earlier heights. With a 100-high item
		// prefab, item rows sit at y 0, 105, 210, and the first crystal row follows right after
		// the last item row.
		Vector2 distance = DistanceOfBetweenCell();

		Vector2 cellSize = m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta + distance;

		int i = 0;

		for(int count = 0; count < m_itemData.Count; count++)
		{
			// Index i keeps counting across both loops, so crystal rows take the table indices
			// after all item rows.
			m_table.AddCellSizeInList(cellSize,  i);
			m_table.AddCellRelativePositionInList(relativePosition, i);

			relativePosition.y += cellSize.y;

			i++;
		}

		cellSize = m_cellGemDataPrefab.GetComponent<RectTransform>().sizeDelta + distance;

		for(int count = 0; count < m_crystalData.Count; count++)
		{
			m_table.AddCellSizeInList(cellSize, i);
			m_table.AddCellRelativePositionInList(relativePosition, i);
			
			relativePosition.y += cellSize.y;
			
			i++;
		}
	}


	/// <summary>
	/// Adds the background cell.
	/// </summary>
	void AddItemBackgroundCell()
	{
		//							tableGameObject,								backgroundGameObject;
		BlTable table = 			GetComponent<BlTable>();
		
		//							backgroundGameObject
		table.AddBackground(		Instantiate(m_cellItemBackgroundPrefab).GetComponent<RectTransform>(), new Vector2(0f, -346f));
	}

	/// <returns>The layer position.</returns>
	/// <param name="table">Table.</param>
	public Vector3 MaskLayerPosition(BlTable table)			
	{
		// Fixed offset of the table's mask, returned as a Vector3 with z 0; the table argument is
		// not used.
		return new Vector2(0f, -10f);
	}

	/// <returns>The layer size.</returns>
	/// <param name="table">Table.</param>
	public Vector2 MaskLayerSize(BlTable table)
	{
		// Fixed mask size in UI units, independent of the table argument.
		return new Vector2(600f, 680f);
	}

	/// <returns>The of between cell.</returns>
	public Vector2 DistanceOfBetweenCell()						
	{
		// 첫셀에 안붙게 하기 위해서 추가
		return new Vector2(0f, 5f);	
	}

	/// <returns>The of cell data in table.</returns>
	/// <param name="table">Table.</param>
	public int NumberOfCellDataInTable(BlTable table)			
	{
		// Table row count; item removals show up here only after PreUpdateCellList refreshes
		// m_itemCount.
		return m_itemCount + m_crystalCount;
	}

	/// <summary>
	/// Pres the update cell list.
	/// </summary>
	public void PreUpdateCellList()								
	{
		int preItemCount = m_itemCount;
		int preCrystalCount = m_crystalCount;

		// 제거해야하는 cell의 경우에는 리스트에서 제거
		for(int index = 0; index < m_itemData.Count; index++)
		{
			// Removing shifts later entries down, so index-- makes the loop re-check the entry
			// that moved into this slot.
			if(m_itemData[index].CheckItemEnable() == false)
			{
				int order = m_itemData[index].order;
				m_itemData.RemoveAt(index);
				index--;

				// 제거된 후의 아이템을 위로 올려주기 (order의 값이 -1)
				for(int i = 0; i < m_itemData.Count; i++)
				{
					// Closes the gap left by the removed row: with order 3 removed, entries at 4
					// and 5 become 3 and 4, keeping orders contiguous so SetItemCellData can still
					// match every index.
					if(m_itemData[i].order > order)
					{
						m_itemData[i].order--;
					}
				}
			}
		}

		m_itemCount = m_itemData.Count;
		// Crystal rows now start right after the remaining item rows; for example, 11 items put
		// the first crystal at index 11.
		m_startCrystalListIndex = m_itemCount;

		m_crystalCount = m_crystalData.Count;
		
		if(preItemCount == m_itemCount || preCrystalCount == m_crystalCount)
		{
			m_bForceUpdate = true;
		}
		else
		{
			m_bForceUpdate = false;
		}
	}

	/// <returns>The data at index.</returns>
	/// <param name="table">Table.</param>
	/// <param name="cell">Cell.</param>
	/// <param name="index">Index.</param>
	public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)		
	{
		// Skips rebuilding when the cell already shows this index, unless a forced update was
		// requested.
		if(cell.Index == index && m_bForceUpdate == false)
		{
			return cell.DataTransform;
		}

		RectTransform cellDataTransform = null;

		// With 13 items starting at 0 and crystals starting at 13, index 12 is the last item row
		// and 13 to 18 are crystal rows; an index outside both ranges returns null.
		if( index >= m_startItemListIndex && 
			index <= m_startItemListIndex + m_itemData.Count - 1 )
		{
			cellDataTransform = SetItemCellData(cell, index);
		}
		else if( index >= m_startCrystalListIndex && 
			index <= m_startCrystalListIndex + m_crystalData.Count - 1 )
		{
			cellDataTransform = SetGemCellData(cell, index);
		}

		return cellDataTransform;
	}

	/// <summary>
	/// Sets the item cell data.
	/// </summary>
	/// <returns>The item cell data.</returns>
	/// <param name="cell">Cell.</param>
	/// <param name="index">Index.</param>
	RectTransform SetItemCellData(BlTableCell cell, int index)
	{
		// Reuses the cell's current view if it is already an item view. A gem view is deactivated,
		// which frees it in the gem pool, and an inactive item view is taken from the item pool
		// instead.
		RectTransform dataTransform = cell.DataTransform;
		
		if(dataTransform != null)
		{
			if(dataTransform.GetComponent<UIItemCellData>() == null)
			{
				dataTransform.gameObject.SetActive(false);
				dataTransform = GetUsableNode(m_reuseableItemDataList, m_cellItemDataPrefab);
				dataTransform.gameObject.SetActive(true);
			}
		}
		else if(dataTransform == null)
		{
			// A cell without a view gets a fresh instance, which is registered in the pool so it
			// can be reused once deactivated.
			dataTransform = Instantiate(m_cellItemDataPrefab).GetComponent<RectTransform>();
			m_reuseableItemDataList.Add(dataTransform);
		}
		
		UIItemCellData itemCell = dataTransform.GetComponent<UIItemCellData>();

		// Finds the entry whose order places it at this index; if none matches, the view keeps its
		// previous content.
		for (int count = m_itemData.Count, i=0; i < count; i++) {
			if (index == m_startItemListIndex + m_itemData [i].order) {
				itemCell.SetItemType (m_itemData [i], m_itemImageList);
				break;
			}
		}
		return dataTransform;
	}

	/// <summary>
	/// Sets the gem cell data.
	/// </summary>
	/// <returns>The gem cell data.</returns>
	/// <param name="cell">Cell.</param>
	/// <param name="index">Index.</param>
	RectTransform SetGemCellData(BlTableCell cell, int index)
	{
		// Same reuse rules as SetItemCellData, with the item and gem pools in swapped roles.
		RectTransform dataTransform = cell.DataTransform;
		
		if(dataTransform != null)
		{
			if(dataTransform.GetComponent<UIGemsCellData>() == null)
			{
				dataTransform.gameObject.SetActive(false);
				dataTransform = GetUsableNode(m_reuseableGemDataList, m_cellGemDataPrefab);
				dataTransform.gameObject.SetActive(true);
			}
		}
		else if(dataTransform == null)
		{
			dataTransform = Instantiate(m_cellGemDataPrefab).GetComponent<RectTransform>();
			m_reuseableGemDataList.Add(dataTransform);
		}
		
		UIGemsCellData gemCell = dataTransform.GetComponent<UIGemsCellData>();

		for (int count = m_crystalData.Count, i=0; i < count; i++) {
			if (index == m_startCrystalListIndex + m_crystalData [i].order) {
				gemCell.SetItemType (m_crystalImageList, m_crystalData [i], m_iapModule);
				break;
			}
		}

		return dataTransform;
	}


	/// <summary>
	/// Pools of instantiated views; an entry counts as free while its GameObject is inactive.
	/// </summary>
	private List<RectTransform> m_reuseableItemDataList = new List<RectTransform> ();
	private List<RectTransform> m_reuseableGemDataList = new List<RectTransform> ();

	/// <summary>
	/// Returns the first inactive view in the list, or instantiates the prefab and appends it when
	/// all are in use; the caller activates the returned view.
	/// </summary>
	RectTransform GetUsableNode(List<RectTransform> list, GameObject prefab)
	{
		RectTransform transform = null;

		for (int count = list.Count, i = 0; i < count; i++) {
			if (!list [i].gameObject.activeSelf) {
				transform = list [i];
				break;
			}
		}
		
		if(transform == null)
		{
			transform = Instantiate(prefab).GetComponent<RectTransform>();
			list.Add(transform);
		}

		return transform;
	}
	

	/// <returns>The item list index.</returns>
	/// <param name="itemType">Item type.</param>
	public int GetItemListIndex(ItemShopType itemType)
	{
		// Returns 0 when no entry has this type; otherwise it returns the item start index plus
		// that entry's order.
		int index = 0;

		for (int count = m_itemData.Count, i = 0; i < count; i++) 
		{
			if(m_itemData[i].itemType == itemType)
			{
				index = m_startItemListIndex + m_itemData[i].order;
				break;
			}
		}

		return index;
	}

	/// <returns>The crystal list index.</returns>
	/// <param name="crystalType">Crystal type.</param>
	public int GetCrystalListIndex(CrystalType crystalType)
	{
		// Returns 0 when no crystal entry has this type; otherwise it returns the crystal start
		// index plus that entry's order.
		int index = 0;

		for (int count = m_crystalData.Count, i = 0; i < count; i++) 
		{
			if(m_crystalData[i].crystalType == crystalType)
			{
				index = m_startCrystalListIndex + m_crystalData[i].order;
				break;
			}
		}
		
		return index;
	}
}
