/*
 * Fills a share card with the player's stats and hero weapon levels, then posts it to Facebook
 * with the typed message. Awake caches the card and the input field from the children. Start fills
 * every label once, and OnEnable later refreshes only the numbers. Sharing first checks login; if
 * the player is not logged in, it logs in, and the success popup's button calls the share handler
 * again so the post happens on that second pass.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class UIFacebookContext : UISettingInterface
{
	private UIShareImage m_shareImageInfo = null;
	private InputField m_messageText = null;
	
	/// <summary>
	/// Set at the end of Start. Unity calls OnEnable before Start on first activation, so this flag
	/// stops that first OnEnable from refreshing and leaves the full fill to Start.
	/// </summary>
	private bool m_bInitialize = false;
	
	[SerializeField]
	private Text m_shareButtonText = null;
	
	[SerializeField]
	private Text m_messageTitleText = null;
	
	[SerializeField]
	private Text m_textBox = null;
	
	private void Awake()
	{
		m_shareImageInfo = GetComponentInChildren< UIShareImage >();
		m_messageText = GetComponentInChildren< InputField >();
	}
	
	private void Start()
	{
		RefreshAllTitleInfo();
		RefreshAllDataInfo();
		RefreshHeroesLevel();
		
		RefreshShareButtonText();
		RefreshMessageTitleText();
		RefreshTextBoxMessage();
		
		m_bInitialize = true;
	}
	
	/// <summary>
	/// Titles and fixed labels don't change, so re-enabling refreshes only the stat values and hero
	/// levels.
	/// </summary>
	private void OnEnable()
	{
		if( true == m_bInitialize )
		{
			RefreshAllDataInfo();
			RefreshHeroesLevel();
		}
	}
	
	public void OnShareButtonClicked()
	{
		// Not logged in: show the loading overlay, start a read-permission login and stop here.
		// OnLoginCallback hides the overlay.
		if( BlSingleton< TZFacebookManager >.Instance.IsLoggedIn() == false )
		{
			UIInGameLoadingController.Show();
			BlSingleton< TZFacebookManager >.Instance.LogInWithReadPermission( OnLoginCallback );
			
			return;
		}
		
		// The card's on-screen size is its sizeDelta times the product of every parent's x scale;
		// for example, sizeDelta 400x300 under parents scaled 0.5 and 1 gives 200x150. The x-scale
		// product is used for both width and height.
		float widthScale = 1.0f;
		for( Transform parent = m_shareImageInfo.rectTransform.parent; parent != null; parent = parent.parent )
			widthScale *= parent.localScale.x;
		
		float width = m_shareImageInfo.rectTransform.sizeDelta.x * widthScale;
		float height = m_shareImageInfo.rectTransform.sizeDelta.y * widthScale;
		// The rect treats position as the card's centre: position (500, 400) with size 200x150
		// gives a rect starting at (400, 325).
		Rect shareImageRect = new Rect( m_shareImageInfo.rectTransform.position.x - width * 0.5f, m_shareImageInfo.rectTransform.position.y - height * 0.5f, width, height );
		BlSingleton< TZFacebookManager >.Instance.SharedPicture( m_messageText.text, shareImageRect );
	}
	
	private void OnLoginCallback( ILoginResult result )
	{
		UIInGameLoadingController.Hide();
		
		// Success means not cancelled and no error text. Friend info is loaded before the popup,
		// so the social button is refreshed first. The popup's button re-runs
		// OnShareButtonClicked, which now passes the login check.
		if( false == result.Cancelled && string.IsNullOrEmpty( result.Error ) )
		{
			BlSingleton< SocialSaveDataManager >.Instance.FileLoad();
			TZAnalyticsManager.LogFacebookLoginInSetting();
			
			BlSingleton< ApplicationStatusController >.Instance.socialController.LoadFriendInfo( true, ()=>{
				BlSingleton< ApplicationStatusController >.Instance.socialController.RefreshSocialButton();
				UIPopupManager.CreateOneButtonPopup( BlSingleton< StringDataTable >.Instance.Get( "Fcb001" ), BlSingleton< StringDataTable >.Instance.Get( "Fcb008" ), BlSingleton< StringDataTable >.Instance.Get( "bat007" ), OnShareButtonClicked );
			} );
		}
		else
		{
			// A cancelled or failed login shows the same popup title with a different message, and
			// its button does nothing further.
			UIPopupManager.CreateOneButtonPopup( BlSingleton< StringDataTable >.Instance.Get( "Fcb001" ), BlSingleton< StringDataTable >.Instance.Get( "Fcb006" ), BlSingleton< StringDataTable >.Instance.Get( "bat007" ), null );
		}
	}
	
	private void OnLoginPublishPermission( ILoginResult result )
	{
	}
	
	private void RefreshHeroesLevel()
	{
		int max = 5;	// 미리 배치한 영웅 5명.
		for( int i = 0; i < max ; ++ i )
		{
			// The opened and weapon-level arrays are read at i + 1, so card slot i shows hero i +
			// 1. A locked hero's slot is hidden and its text left unchanged.
			m_shareImageInfo.imageTextList.list[ i ].gameObject.SetActive( true == GameSaveDataManager.Instance.gnb_heroes.gnb_heroes_opened[ i + 1 ] );
			
			if( true == GameSaveDataManager.Instance.gnb_heroes.gnb_heroes_opened[ i + 1 ] )
				m_shareImageInfo.imageTextList.list[ i ].UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, string.Format( "Lv. <color=#ffA000>{0:0}</color>", GameSaveDataManager.Instance.gnb_heroes.gnb_heroes_weaponLevel[ i + 1 ] ) );
		}
	}
	
	private void RefreshAllTitleInfo()
	{
		// Index i here must match index i in RefreshAllDataInfo: the title goes in UIText and the
		// value in UISecondText of the same row. The list needs at least 8 rows.
		RefreshTitleInfo( 0, "imp004" );
		RefreshTitleInfo( 1, "stt030" );
		RefreshTitleInfo( 2, "stt039" );
		RefreshTitleInfo( 3, "stt006" );
		RefreshTitleInfo( 4, "stt013" );
		RefreshTitleInfo( 5, "stt007" );
		RefreshTitleInfo( 6, "stt014" );
		RefreshTitleInfo( 7, "stt010" );
	}
	
	private void RefreshAllDataInfo()
	{
		RefreshDataInfo( 0, GameSaveDataManager.Instance.stage.currentTier.ToString() );
		RefreshDataInfo( 1, StatisticsDataManager.Instance.implantStatistics.totalAwakenCount.ToString() );
		RefreshDataInfo( 2, StatisticsDataManager.Instance.battleSceneStatistics.totalMaxReachedTier.ToString() );
		RefreshDataInfo( 3, ExpMarkDataTable.Instance.ValueToStringWithExponent( StatisticsDataManager.Instance.battleSceneStatistics.totalKillZombies ) );
		RefreshDataInfo( 4, ExpMarkDataTable.Instance.ValueToStringWithExponent ( StatisticsDataManager.Instance.battleSceneStatistics.currentTapDamage ) );
		RefreshDataInfo( 5, ExpMarkDataTable.Instance.ValueToStringWithExponent( StatisticsDataManager.Instance.battleSceneStatistics.totalKillBoss ) );
		RefreshDataInfo( 6, ExpMarkDataTable.Instance.ValueToStringWithExponent( StatisticsDataManager.Instance.battleSceneStatistics.heroesAllDPS ) );
		RefreshDataInfo( 7, ExpMarkDataTable.Instance.ValueToStringWithExponent( StatisticsDataManager.Instance.battleSceneStatistics.totalTappingCount ) );
	}
	
	private void RefreshTitleInfo( int index, string tableId )
	{
		m_shareImageInfo.doubleTextList.list[ index ].UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( tableId ) );
	}
	
	private void RefreshDataInfo( int index, string dataText )
	{
		m_shareImageInfo.doubleTextList.list[ index ].UISecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, dataText );
	}
	
	private void RefreshShareButtonText()
	{
		m_shareButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Big_A, BlSingleton< StringDataTable >.Instance.Get( "stt042" ) );
	}
	
	private void RefreshMessageTitleText()
	{
		m_messageTitleText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "stt043" ) );
	}
	
	private void RefreshTextBoxMessage()
	{
		m_textBox.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "stt044" ) );
	}
}
