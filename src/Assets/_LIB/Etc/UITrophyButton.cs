/*
 * Layer button that finds its child UIImageList on awake and exposes it.
 */
using UnityEngine;

public class UITrophyButton : UILayerButton
{
	private UIImageList m_label;

	public UIImageList LabelImageList
	{
		get { return m_label; }
	}

	protected override void OnAwake()
	{
		m_label = GetComponentInChildren< UIImageList >();
	}
}
