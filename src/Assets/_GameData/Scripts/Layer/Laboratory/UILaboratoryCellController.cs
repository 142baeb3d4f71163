/*
 * Routes laboratory button clicks and refresh requests to a fixed array of cells; each click
 * handler forwards to one cell by position, 0 to 3.
 */
using UnityEngine;

public class UILaboratoryCellController : MonoBehaviour 
{
	public UILaboratoryCell[]	m_cellList;

	public void UpdateInfo()
	{
		for(int i = 0; i < m_cellList.Length; i++)
		{
			// Element 4 gets no refresh.
			if(i == 4)
			{
				continue;
			}
			m_cellList[i].UpdateInfo();
		}
	}


	public void OnZombiesClicked()
	{
		m_cellList[0].OnClickedByUnity();
	}


	public void OnMarkmanshipClicked()
	{
		m_cellList[1].OnClickedByUnity();
	}

	public void OnWeaponsClicked()
	{
		m_cellList[2].OnClickedByUnity();
	}

	public void OnEnzymesClicked()
	{
		m_cellList[3].OnClickedByUnity();
	}
}
