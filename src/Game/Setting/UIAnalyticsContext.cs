/*
 * Saves this settings panel's scroll offset to a memory stream on level exit and restores it on
 * level enter. Start sets a localized bold label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnalyticsContext : UISettingInterface 
{	
	private UIAnalyticsScrollLayer m_scrollLayer = null;
	
	[SerializeField]
	private Text m_facebookText = null;
	
	private void Awake()
	{
		m_scrollLayer = GetComponent< UIAnalyticsScrollLayer >();
	}
	
	private void Start()
	{		
		m_facebookText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "stt041" ) );
	}
	
	public override void OnLevelEnter( BlMemoryStream memoryStream )
	{
		Vector2 position;
		// Reads x then y, matching the order OnLevelExit writes them. Reversing either side would
		// swap the restored offset.
		position.x = memoryStream.ReadFloat();
		position.y = memoryStream.ReadFloat();
		m_scrollLayer.OnMoveScroll( position );
	}
	
	public override void OnLevelExit( BlMemoryStream memoryStream )
	{
		memoryStream.Write( m_scrollLayer.OffsetPosition.x );
        memoryStream.Write( m_scrollLayer.OffsetPosition.y );
	}
}
