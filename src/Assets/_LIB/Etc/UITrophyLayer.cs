/*
 * Hosts the trophy list as a UI layer: it restores and stores the table's state through the memory
 * stream on level enter and exit, refreshes the crystal count about once a second, and exposes its
 * currency controller for trophy cells' reward animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrophyLayer : UILayer
{
	public Text m_gemsText;
	public Text m_explainText;

	private BlTable m_table;

	// 다이나믹 재화 컨트롤러
	private UIDynamicCurrencyController m_dynamicCurrencyCotroller;

	private float m_updateLatency = 1.0f;
	/// <summary>
	/// Starting at the latency makes the first OnUpdate refresh immediately; Disable resets it so
	/// reopening refreshes at once too.
	/// </summary>
	private float m_updateTime = 1.0f;

	public UIDynamicCurrencyController DynamicCurrencyController
	{
		get{ return m_dynamicCurrencyCotroller; }
	}
	
	public override UILayerController.GNBLayer GNBType()
	{
		return UILayerController.GNBLayer.Trophy;
	}

	protected override SceneAnimation OpenAnimation()
	{
		return SceneAnimation.ScaleUp;
	}

	protected override SceneAnimation CloseAnimation()
	{
		return SceneAnimation.ScaleDown;
	}

	public override void OnLevelEnter( BlMemoryStream memoryStream )
	{
		// Rewinding makes the table read its state from the stream's start; OnLevelExit rewinds
		// before writing likewise.
		memoryStream.SeekToBegin();
		m_table.LoadTableAllInfo( memoryStream );
	}

	public override void OnLevelExit( BlMemoryStream memoryStream )
	{
		memoryStream.SeekToBegin();
		m_table.SaveTableAllInfo( memoryStream );
	}

	protected override void OnAwake()
	{
		m_table = GetComponentInChildren< BlTable >();
		m_dynamicCurrencyCotroller = GetComponent<UIDynamicCurrencyController>();

		RefreshCurrency();
		m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold_Italic( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "trp002" ) );

		m_callBack += TrophyCallBack;
	}

	protected override void OnUpdate()
	{
		m_updateTime += Time.deltaTime;
		if( m_updateTime >= m_updateLatency )
		{
			RefreshCurrency();
			m_updateTime -= m_updateLatency;
		}
	}

	public void RefreshCurrency()
	{
		if( m_gemsText != null )
		{
			m_gemsText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< GameSaveDataManager >.Instance.resource.crystal.Get().ToString() );
		}
	}

	protected override void Disable()
	{
		m_updateTime = m_updateLatency;
	}

	// 레이어가 닫히면 비활성화한다.
	protected void TrophyCallBack( UILayer layer, EventLayer eventLayer )
	{
		// Only Closed is handled; other events have no effect.
		switch( eventLayer )
		{
			case EventLayer.Closed:
			{
				m_rectTransform.gameObject.SetActive( false );
			} break;
		}
	}
}
