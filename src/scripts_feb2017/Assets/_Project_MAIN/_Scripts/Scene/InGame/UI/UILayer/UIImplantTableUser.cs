/*
 * Supplies a BlTable with the implant cells: the row count is the number of opened implants, the
 * mask is fixed at 604 by 455 with 10 units between rows, and each row reuses the cell's existing
 * content or instantiates the prefab. Rows are listed newest first, and each cell receives the
 * implant ID, its position in the opened list and the matching icon.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIImplantTableUser : MonoBehaviour, BlITableUser
{
    UIImplantLayer  m_implantLayer;
    public GameObject m_implantCellPrefab;

    UIImageList m_implantImageList;

    public UIImplantLayer Layer
    {
        get { return m_implantLayer; }
    }

    void Awake()
    {
        m_implantLayer = GetComponentInParent<UIImplantLayer>();
        m_implantImageList = GetComponent<UIImageList>();
    }
    public Vector3 MaskLayerPosition(BlTable table)
    {
        return Vector2.zero;
    }
    public Vector2 MaskLayerSize(BlTable table)
    {
        return new Vector2(604f, 455f);
    }
    public Vector2 DistanceOfBetweenCell()
    {
        return new Vector2(0.0f, 10.0f);
    }
    public int NumberOfCellDataInTable(BlTable table)
    {
        return BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count;
    }
    public void PreUpdateCellList()
    {
    }
    public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
    {
        RectTransform cellData = null;

        if (cell.DataTransform == null)
        {
            cellData = Instantiate(m_implantCellPrefab).GetComponent<RectTransform>();
            cellData.localScale = Vector3.one;
        }
        else
        {
            cellData = cell.DataTransform;
        }

        // Reverses the order so row 0 shows the latest opened implant; with 5 opened, row 0 reads
        // entry 4 and row 4 reads entry 0.
        int openIndex = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openCount - index - 1;
        int cellID = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant[openIndex];

        UIImplantCellData cellDataScript = cellData.GetComponent<UIImplantCellData>();
        cellDataScript.TableUser = this;
        // The implant ID doubles as the index into the icon list.
        cellDataScript.SetImpalntID((GNBDataTableImplant.Category)cellID, openIndex, m_implantImageList.Images[cellID]);

        return cellData;
    }
}
