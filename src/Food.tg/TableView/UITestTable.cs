/*
 * Supplies a test table with ten rows in a 640 by 800 mask and no gap between cells, filling each
 * row from CellPrefab and showing the row's index in its text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITestTable : MonoBehaviour, BlITableUser {

    public GameObject CellPrefab;
    public List<RectTransform> m_cellList = new List<RectTransform>();

	void Awake () {
        
	}

    public Vector3 MaskLayerPosition(BlTable table)
    {
        return new Vector2(0.0f, 0.0f);
    }

    public Vector2 MaskLayerSize(BlTable table)
    {
        return new Vector2(640.0f, 800.0f);
    }

    public Vector2 DistanceOfBetweenCell()
    {
        return Vector2.zero;
    }

    public int NumberOfCellDataInTable(BlTable table)
    {
        return 10;
    }

    public void PreUpdateCellList()
    {
        
    }

    public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
    {
        GameObject obj = null;

        RectTransform dataRt = null;
        // A cell with no content gets a new prefab instance, recorded in m_cellList. A recycled
        // cell keeps its instance, and only its text changes to the new index.
        if (cell.DataTransform == null)
        {
            obj = Instantiate(CellPrefab);
            dataRt = obj.GetComponent<RectTransform>();
            m_cellList.Add(dataRt);
        }
        else
        {
            dataRt = cell.DataTransform;
        }

        dataRt.GetComponentInChildren<Text>().text = index.ToString();

        return dataRt;        
    }
}
