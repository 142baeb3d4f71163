using UnityEngine;

// BlTable 에 셀 데이터를 공급하는 쪽 (테이블과 같은 GameObject 에 붙는 컴포넌트)
public interface BlITableUser
{
    /// <summary>
    /// Each query passes the asking table, so one user can serve several tables.
    /// </summary>
    Vector3 MaskLayerPosition(BlTable table);
    Vector2 MaskLayerSize(BlTable table);
    Vector2 DistanceOfBetweenCell();
    int NumberOfCellDataInTable(BlTable table);
    void PreUpdateCellList();
    RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index);
}
