/*
 * Laboratory screen layer that opens with a scale-up animation and closes with a scale-down. While
 * it updates, a one-second timer refreshes the gold text and asks the cell controller to update
 * its cells. When the layer reports that it has closed, its own game object is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 연구소 레이어.
/// </summary>
public class UILaboratoryLayer : UILayer
{	
	public UILaboratoryCellController	m_cellController;
	public Text					m_goldText;
	public Text					m_explainText;
	private float						m_updateLatency = 1f;
	/// <summary>
	/// This starts equal to the latency so that the first update refreshes at once.
	/// </summary>
	private float						m_updateTime = 1f;

	public override UILayerController.GNBLayer GNBType ()
	{
		return UILayerController.GNBLayer.Laboratory;
	}


    protected override SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }
	
	public override void OnLevelEnter(BlMemoryStream memoryStream)
	{
	}

	public override void OnLevelExit (BlMemoryStream memoryStream)
	{
		
	}
	

	protected override void OnAwake ()
	{
		// This replaces whatever controller was set in the inspector with the one on the same
		// object.
		m_cellController = GetComponent<UILaboratoryCellController>();

		m_callBack += LaboratoryCallBack;
	}

	protected override void OnStart ()
	{
		m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("lab015"));
	}

	protected override void OnUpdate() 
	{
		m_updateTime += Time.deltaTime;
		if(m_updateTime >= m_updateLatency)
		{
			RefreshCurrency();
			m_cellController.UpdateInfo();
			// Subtracting instead of zeroing keeps the overshoot. A frame that brings the timer to
			// 1.2 leaves 0.2, so the next refresh comes 0.8 seconds later.
			m_updateTime -= m_updateLatency;
		}
	}

	/// <summary>
	/// Refreshs the currency.
	/// </summary>
	public void	RefreshCurrency()
	{
		if(m_goldText != null)
		{
			m_goldText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, CurrencyToString(BlSingleton<GameSaveDataManager>.Instance.resource.gold));
		}
	}

	protected override void Disable() 
	{
		// Resetting the timer to the latency makes the first update after Disable refresh
		// immediately.
		m_updateTime = m_updateLatency;
	}

	/// <summary>
	/// Laboratories the call back.
	/// </summary>
	/// <param name="layer">Layer.</param>
	/// <param name="eventLayer">Event layer.</param>
	protected void LaboratoryCallBack(UILayer layer, EventLayer eventLayer)
	{
		switch (eventLayer) {
		case UILayer.EventLayer.Closed:
			// Deactivation waits for the Closed event so the close animation can finish first.
			m_rectTransform.gameObject.SetActive (false);
			break;
		}
	}
}
