/*
 * Supplies a BlTable with a fixed layout and 15 trophy rows. It creates or reuses a cell and
 * passes the row index to UITrophyCellData.SetItemType.
 */
using UnityEngine;

public class UITrophyTableUser : MonoBehaviour, BlITableUser
{
	public GameObject m_cellTrophyDataPrefab;

	private void Awake()
	{
	}

	public Vector3 MaskLayerPosition( BlTable table )
	{
		return new Vector3( 0, -15.0f, 0 );
	}

	public Vector2 MaskLayerSize( BlTable table )
	{
		return new Vector2( 588.0f, 680.0f );
	}

	public Vector2 DistanceOfBetweenCell()
	{
		return new Vector2( 0.0f, 20.0f );
	}

	public int NumberOfCellDataInTable( BlTable table )
	{
		// Fixed count: the table always has 15 rows, whatever the data.
		return 15;
	}

	public void PreUpdateCellList()
	{

	}

	public RectTransform CellDataAtIndex( BlTable table, BlTableCell cell, int index )
	{
		// A cell that already shows this index is returned unchanged, without setting the item
		// type again.
		if( cell.Index == index )
		{
			return cell.DataTransform;
		}

		RectTransform rectTransfrom = null;
		if( cell.DataTransform == null )
		{
			rectTransfrom = MonoBehaviour.Instantiate( m_cellTrophyDataPrefab ).GetComponent< RectTransform >();
			rectTransfrom.localScale = Vector3.one;
		}
		else
		{
			rectTransfrom = cell.DataTransform;
		}
		
		UITrophyCellData celldata = rectTransfrom.GetComponent< UITrophyCellData >();
		
		celldata.SetItemType( index );
		
		return rectTransfrom;
	}
}
