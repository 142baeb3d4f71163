/*
 * Drives one table row with two friend cells side by side. Each Initialize call activates its cell
 * and passes the layer, profile, update flag and index on to UpdateInfo. The Disable calls hide a
 * cell, and because initialization reactivates it, a reused row can switch between one and two
 * visible cells.
 */
using UnityEngine;

public class UIPopupSocialTableCellPair : MonoBehaviour {
    [SerializeField]
    UIPopupSocialTableCell m_leftCell;
    [SerializeField]
    UIPopupSocialTableCell m_rightCell;

    public void InitializeLeft(UIPopupSocialLayer layer, TZFacebookProfile friendInfo, bool forceUpdate, int index)
    {
        InitializeCell(m_leftCell, layer, friendInfo, forceUpdate, index);
    }

    public void DisableLeftCell()
    {
		m_leftCell.gameObject.SetActive(false);
    }

    public void InitializeRight(UIPopupSocialLayer layer, TZFacebookProfile friendInfo, bool forceUpdate, int index)
    {
        InitializeCell(m_rightCell, layer, friendInfo, forceUpdate, index);
    }

    public void DisableRightCell()
    {
		m_rightCell.gameObject.SetActive(false);
    }

    void InitializeCell(UIPopupSocialTableCell cell, UIPopupSocialLayer layer, TZFacebookProfile friendInfo, bool forceUpdate, int index)
    {
		// Activation comes before UpdateInfo, so a cell hidden for an earlier row shows again.
		cell.gameObject.SetActive (true);
        cell.UpdateInfo( layer, friendInfo, forceUpdate, index );
    }
}
