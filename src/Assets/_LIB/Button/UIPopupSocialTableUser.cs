/*
 * Supplies a BlTable with the layout and content of a two-column friend list. Each table row holds
 * a pair of friends, so row index i shows list positions 2i and 2i+1. The row count is half the
 * layer's friend count, rounded up. When a row near the end of the list is built, the layer's
 * current context is asked to load the next batch of friends.
 */
using UnityEngine;

public class UIPopupSocialTableUser : MonoBehaviour, BlITableUser
{
	public UIPopupSocialLayer m_layer;
	public GameObject m_cellPrefab;
	public BlTable m_table;

	private Vector2 m_maskLayerSize = new Vector2( 555.0f, 500.0f );
	private Vector3 m_maskLayerPosition = new Vector3( 0.0f, -10.0f, 0.0f );

	public Vector2 maskLayerSize
	{
		set{ m_maskLayerSize = value; }
		get{ return m_maskLayerSize; }
	}

	public Vector3 maskLayerPosition
	{
		set{ m_maskLayerPosition = value; }
		get{ return m_maskLayerPosition; }
	}

	private void Awake()
	{
	}

	public Vector3 MaskLayerPosition( BlTable table )
	{
		return m_maskLayerPosition;
	}

	public Vector2 MaskLayerSize( BlTable table )
	{
		return m_maskLayerSize;
	}

	public Vector2 DistanceOfBetweenCell()
	{
		return new Vector2( 0.0f, 5.0f );
	}

	public int NumberOfCellDataInTable( BlTable table )
	{
		// Rounds up so that an odd friend count still gets a last row; for example, n = 5 gives 2
		// + 1 = 3 rows.
		int n = m_layer.friendListCount;
		return n / 2 + n % 2;
	}

	public void PreUpdateCellList()
	{

	}

	public RectTransform CellDataAtIndex( BlTable table, BlTableCell cell, int index )
	{
		RectTransform rectTransform = null;
		// The table passes back cells it has already filled, so their transform is reused; a fresh
		// prefab instance is made only for an empty cell.
		if( cell.DataTransform == null )
		{
			rectTransform = MonoBehaviour.Instantiate( m_cellPrefab ).GetComponent<RectTransform>();
			rectTransform.localScale = Vector3.one;
		}
		else
		{
			rectTransform = cell.DataTransform;
		}

		int lIndex = index * 2;
		int rIndex = lIndex + 1;

		UIPopupSocialTableCellPair cellPair = rectTransform.GetComponent<UIPopupSocialTableCellPair>();
		cellPair.InitializeLeft( m_layer, m_layer.currentContext.friendList[ lIndex ], false, lIndex );

		// With an odd list, the last row has no right-hand friend, and that half of the pair is
		// switched off.
		if( rIndex < m_layer.currentContext.friendList.Count )
		{
			cellPair.InitializeRight( m_layer, m_layer.currentContext.friendList[ rIndex ], false, rIndex );
		}
		else
		{
			cellPair.DisableRightCell();
		}

		// Loads the next batch once the left index reaches the last four entries; for example,
		// with friendListCount 20, row 8 gives lIndex 16 >= 16 and triggers a load.
		if( lIndex >= m_layer.friendListCount - 4 )
		{
			m_layer.currentContext.LoadNextFriendList();
		}

		return rectTransform;
	}
}
