/*
 * Shows one trophy row (its name, goal description, progress toward the goal and crystal reward)
 * and pays out that reward. SetItemType binds the cell to a trophy index, reading the level from
 * save data and the goal from the trophy table. Update repeats that read about once a second so
 * progress and button state follow the saved totals. Claiming advances the trophy to its next
 * level in save data, reloads the table entry for that level, saves and synchronizes, then
 * re-reads and redraws. All text refreshes share one StringBuilder, and each clears it before
 * writing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UITrophyCellData : MonoBehaviour
{
	/// <summary>
	/// Parent trophy layer, found in Start, which supplies the controller for the crystal fly-out
	/// animation; it stays null if no parent layer exists, which CreateDynamicCrystalAnimation
	/// checks.
	/// </summary>
	UITrophyLayer m_tableUser;

	private UITrophyAchievementImage m_levelImage;
	public Text m_nameText;
	public Text m_explainText;
	public Text m_rewardText;
	private BlImageSlider m_slider;
	public UILayerButton m_rewardButton;

	private int m_trophyID;
	private int m_trophyMaxLevel;
	private int m_trophyLevel;

	/// <summary>
	/// Current progress is kept both as a raw total and split into amount and exponent for display;
	/// only the total decides whether the goal is met.
	/// </summary>
	private double m_currentAmount;
	private int m_currentExponent;
	private double m_currentTotal;

	/// <summary>
	/// Goal of the trophy's currently loaded table entry in the same two forms, followed by the
	/// crystal reward for reaching it.
	/// </summary>
	private double m_goalAmount;
	private int m_goalExponent;
	private double m_goalTotal;
	private int m_rewardGems;

	private StringBuilder m_strBuilder = new StringBuilder();

	/// <summary>
	/// Spawn area bounds handed to the currency controller for the crystal animation.
	/// </summary>
	private Vector2 m_crystalAnimationMinRange = new Vector2( 100.0f, +0.0f );
	private Vector2 m_crystalAnimationMaxRange = new Vector2( -100.0f, -200.0f );

	private float m_updateInfoLatency = 1.0f;
	/// <summary>
	/// Starts equal to the latency so the first Update refreshes at once instead of one second
	/// later.
	/// </summary>
	private float m_updateInfoTimer = 1.0f;

	/// <summary>
	/// Added to the trophy index to form string-table keys, e.g. index 2 gives name key trp006 and
	/// explanation key trp021.
	/// </summary>
	private int m_offsetTrophyNameNumber = 4;
	private int m_offsetTrophyExplainNumber = 19;

	private void Awake()
	{
		m_levelImage = GetComponentInChildren< UITrophyAchievementImage >();
		m_slider = GetComponentInChildren< BlImageSlider >();
		m_rewardButton = GetComponentInChildren< UILayerButton >();
	}

	private void Start()
	{
		m_tableUser = GetComponentInParent< UITrophyLayer >();

		m_rewardButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "trp003" ) );
	}

	private void Update()
	{
		m_updateInfoTimer += Time.deltaTime;

		if( m_updateInfoTimer >= m_updateInfoLatency )
		{
			GetData( m_trophyID, m_trophyLevel );
			RefreshSliderText();
			CheckButtonState();
			// Subtracting the latency instead of zeroing keeps leftover time, so refreshes stay on
			// a one-second rhythm despite uneven frame times.
			m_updateInfoTimer -= m_updateInfoLatency;
		}
	}

	public void SetItemType( int trophyID )
	{
		m_trophyID = trophyID;
		m_trophyLevel = BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.levelArray[ m_trophyID ];
		m_trophyMaxLevel = BlSingleton< GNBDataManager >.Instance.trophyData[ m_trophyID ].maxLevel;

		// The achievement image reflects the highest level already claimed, not the level
		// currently in progress.
		m_levelImage.ActiveAchievement( BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[ m_trophyID ] );
		GetData( m_trophyID, m_trophyLevel );
		CheckButtonState();
		RefreshAllText();
	}

	public void OnRewardButtonClick()
	{
		// Ignores clicks while the goal is unmet or the trophy is past its maximum level.
		if( !CheckRequireGoal() )
		{
			return;
		}

		CreateDynamicCrystalAnimation( m_rewardGems );

		BlSingleton< GameSaveDataManager >.Instance.resource.crystal.Add( GameSaveDataCrystal.CrystalSource.InPlay, m_rewardGems );
		BlSingleton< StatisticsDataManager >.Instance.itemStatistics.SetAcquiredCrystal( m_rewardGems );

		// The completed level is recorded as claimed before the level advances, so
		// rewardedLevelArray holds the claimed level and levelArray the next one.
		BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[ m_trophyID ] = m_trophyLevel;
		m_trophyLevel++;
		BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.levelArray[ m_trophyID ] = m_trophyLevel;
		BlSingleton< StatisticsDataManager >.Instance.trophyData.SetTrophyAchievementLevel( 1 );
		// Reloads the table entry for the new level so the GetData call below reads the next goal
		// and reward.
		BlSingleton< GNBDataManager >.Instance.trophyData[ m_trophyID ].LoadData( ( GNBDataTableTrophy.Category )m_trophyID, m_trophyLevel );
		// Saving comes after the crystal total, claimed level and next level are all updated, so
		// the files hold the whole claim.
		BlSingleton< GameSaveDataManager >.Instance.FileSave();
		BlSingleton< StatisticsDataManager >.Instance.FileSave();
		BlSingleton< TZSynchronizeManager >.Instance.Synchronize();

		TZAnalyticsManager.LogTrophyAchievement( m_trophyID, BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[ m_trophyID ], m_rewardGems );

		BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);
		BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav", 1.0f, false);
		m_levelImage.ActiveAchievement( BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[ m_trophyID ] );
		GetData( m_trophyID, m_trophyLevel );
		RefreshAllText();
		CheckButtonState();
	}

	/// <summary>
	/// Progress comes from the saved running total for this trophy; goal and reward come from the
	/// table entry currently loaded for it.
	/// </summary>
	private void GetData( int trophyID, int level )
	{
		if( level > m_trophyMaxLevel )
		{
			level = m_trophyMaxLevel;
		}

		m_currentTotal = BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.itemValueArray[ m_trophyID ].value;
		CurrencyHelper.GetTotalCurrencyToExponential( m_currentTotal, out m_currentAmount, out m_currentExponent );

		m_goalAmount = BlSingleton< GNBDataManager >.Instance.trophyData[ trophyID ].data.value;
		m_goalExponent = BlSingleton< GNBDataManager >.Instance.trophyData[ trophyID ].data.exponent;
		m_goalTotal = BlSingleton< GNBDataManager >.Instance.trophyData[ trophyID ].totalRequiredCurrency;

		m_rewardGems = BlSingleton< GNBDataManager >.Instance.trophyData[ trophyID ].data.rewardFactor;
	}

	/// <summary>
	/// True when the saved total has reached the goal total and the level is at or below the
	/// maximum; e.g. with a maximum of 5, level 5 can still be claimed but level 6 cannot.
	/// </summary>
	private bool CheckRequireGoal()
	{
		bool ret = true;

		if( m_currentTotal < m_goalTotal || m_trophyLevel > m_trophyMaxLevel )
		{
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// Shows the claim button when the goal is met; otherwise shows the slider only while claimed
	/// levels are below the maximum, so a fully claimed trophy shows neither.
	/// </summary>
	private void CheckButtonState()
	{
		if( CheckRequireGoal() )
		{
			m_rewardButton.gameObject.SetActive( true );
			m_slider.gameObject.SetActive( false );
		}
		else
		{
			m_rewardButton.gameObject.SetActive( false );
			if( BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel )
			   {
				m_slider.gameObject.SetActive( true );
			}
			else
			{
				m_slider.gameObject.SetActive( false );
			}
		}
	}


	private void RefreshAllText()
	{
		RefreshNameText( m_trophyID );
		RefreshExplainText( m_trophyID );
		RefreshSliderText();
		RefreshRewardGemsText();
	}

	private void RefreshNameText( int category )
	{
		m_strBuilder.Length = 0;
		int trophyNameNumber = category + m_offsetTrophyNameNumber;
		// Keys are zero-padded to three digits, e.g. 6 becomes trp006.
		System.String sTrophyNameString = string.Format( "trp{0:000}", trophyNameNumber );
		m_strBuilder.Append( BlSingleton< StringDataTable >.Instance.Get( sTrophyNameString ) );
		LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B, m_strBuilder );
		m_nameText.text = m_strBuilder.ToString();
	}
	
	private void RefreshExplainText( int category )
	{
		m_strBuilder.Length = 0;

		if( BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel )
		{
			int trophyNameExplainNumber = category + m_offsetTrophyExplainNumber;
			System.String sTrophyExplainString = string.Format( "trp{0:000}", trophyNameExplainNumber );

			// The localized text serves as a format string whose first placeholder receives the
			// goal value written with its exponent.
			m_strBuilder.AppendFormat
			(
			   BlSingleton< StringDataTable >.Instance.Get( sTrophyExplainString ),
			   BlSingleton< ExpMarkDataTable >.Instance.ValueToStringWithExponent( m_goalAmount, m_goalExponent )
			);
			LanguageFontSizeDataTable.SetFontSize_Bold_Italic( FontSizeType.Small_B, m_strBuilder );
			m_explainText.text = m_strBuilder.ToString();
		}
		else
		{
			// Once every level is claimed the description is cleared.
			m_explainText.text = string.Empty;
		}
	}
	
	private void RefreshSliderText()
	{
		m_strBuilder.Length = 0;

		MakeExponentialText( m_strBuilder, m_currentAmount, m_currentExponent );
		m_strBuilder.Append( " / " );
		MakeExponentialText( m_strBuilder, m_goalAmount, m_goalExponent );

		// Fill ratio from the raw totals, e.g. 250 of 1000 gives 0.25.
		m_slider.Value = (float)( m_currentTotal / m_goalTotal );

		LanguageFontSizeDataTable.SetFontSize_Bold_Italic( FontSizeType.Mid_B, m_strBuilder );
		m_slider.Text = m_strBuilder.ToString();
	}

	private void RefreshRewardGemsText()
	{
		if( BlSingleton< GameSaveDataManager >.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel )
		{
		 	m_rewardText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Small_A, m_rewardGems.ToString() );
		}
		else
		{
			m_rewardText.text = string.Empty;
		}
	}

	private void MakeExponentialText( StringBuilder strBuilder, double amount, int exponent )
	{
		strBuilder.Append( BlSingleton< ExpMarkDataTable >.Instance.ValueToStringWithExponent( amount, exponent ) );
	}
	
	// 다이나믹 재화 생성 함수
	private void CreateDynamicCrystalAnimation( int amount )
	{
		// Traces: 12 crystals gives 2, then remainder 2 sets it to 1; 10 gives 2; 60 gives 12,
		// capped to 10; 3 gives 0, then 1 from the remainder.
		int spawnCount = amount / 5;

		// 5개의 재화당 한개
		if( spawnCount > 10 )
		{
			spawnCount = 10;
		}
		else if( amount % 5 > 0 )
		{
			spawnCount = 1;
		}
		
		if( m_tableUser != null )
		{
			// Crystals start from the reward button's world position and scatter within the two
			// range vectors.
			m_tableUser.DynamicCurrencyController.SpawnDynamicCurrency( 0, spawnCount, m_rewardButton.transform.position, m_crystalAnimationMinRange, m_crystalAnimationMaxRange );
		}
	}
}
