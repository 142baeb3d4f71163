/*
 * Keeps the gold mine's level and the numbers derived from it: gold per second and per tap for
 * this and the next level, and the enzyme cost of the next upgrade. Initialize and
 * OnLevelUpButtonClicked fill these through GetMineData from the current GNBDataManager mine
 * records, so those records must be loaded for the level first. OnUpdate turns elapsed time into
 * whole-second payouts, and taps add the per-tap amount; both change saved gold only while the
 * factory is open.
 */
using UnityEngine;
using VelmeTo;

public class UIMineManager : BlSingletonNoneObject<UIMineManager> 
{
	#region private member variable
	
	/// <summary>
	/// Records for the current and next level, taken from GNBDataManager's mine data.
	/// </summary>
	private GNBDataTableFactoryGoldRecord	m_mineLevelData;
	private GNBDataTableFactoryGoldRecord	m_mineNextLevelData;
	private double 					m_generateTotalGoldPerSecond	= 0;
	private double 					m_generateTotalGoldPerSecondNextLevel	= 0;
	private double					m_generateTotalGoldPerTap		= 0;
	private double					m_generateTotalGoldPerTapNextLevel = 0;
	/// <summary>
	/// The upgrade cost is kept both as one total, used for the enzyme check and deduction, and as
	/// an amount and exponent pair for display.
	/// </summary>
	private double					m_requireLevelupEnzymeAmount	= 0;
	private int						m_requireLevelupEnzymeExponent	= 0;
	private double					m_requireLevelupTotalEnzyme		= 0f;
	
	private int						m_mineLevel = 1;
	private int						m_mineMaxLevel = 1;
	
	/// <summary>
	/// Seconds not yet paid out; offline time is added here too.
	/// </summary>
	private float					m_generateTimer = 0;			// update for total generate gold 
	private float					m_generateLatency = 1;
	#endregion

	#region public member variable

	public int MineLevel
	{
		get
		{
			return m_mineLevel;
		}
		set
		{
			m_mineLevel = value;
		}
	}
	
	public int MineMaxLevel
	{
		get
		{
			return m_mineMaxLevel;
		}
	}
	
	public double GenerateGoldPerSecond
	{
		get
		{
			return m_generateTotalGoldPerSecond;
		}
	}
	
	public double GenerateGoldPerSecondNextLevel
	{
		get
		{
			return m_generateTotalGoldPerSecondNextLevel;
		}
	}
	
	public double GenerateGoldPerTap
	{
		get
		{
			return m_generateTotalGoldPerTap;
		}
	}
	
	public double GenerateGoldPerTapNextLevel
	{
		get
		{
			return m_generateTotalGoldPerTapNextLevel;
		}
	}
	
	public double RequireLevelupEnzymeAmount
	{
		get
		{
			return m_requireLevelupEnzymeAmount;
		}
	}
	
	public int RequireLevelupEnzymeExponent
	{
		get
		{
			return m_requireLevelupEnzymeExponent;
		}
	}
	
	public double RequireLevelupTotalEnzyme
	{
		get
		{
			return m_requireLevelupTotalEnzyme;
		}
	}

	#endregion

	#region public member function

	public void CaculateGenerateGoldAboutOfflineTime ( double deltaTime )
	{
		// Offline time is truncated to whole seconds, so 125.7 adds 125, and the next
		// UpdateAutoGenerateGold pays all of it in one frame as 125 times the per-second gold.
		m_generateTimer += ( int )deltaTime;
	}

	public void Initialize()
	{
		m_mineLevel		= ( int )BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel;
		m_mineMaxLevel	= BlSingleton<GNBDataTableFactoryGold>.Instance.GetMaxUpgradeLevel();
		
		// A saved level of 0 is treated as level 1.
		if ( m_mineLevel == 0 )
			m_mineLevel = 1;

		GetMineData ( m_mineLevel );
	}
	
	public void OnUpdate () 
	{
		UpdateAutoGenerateGold ();
	}
	
	private void UpdateAutoGenerateGold()
	{
		m_generateTimer += Time.deltaTime;
		
		// This is a loop rather than an if, so a timer holding several seconds pays out each of
		// them.
		while ( m_generateTimer >= m_generateLatency )
		{
			AddCurrentGold ( m_generateTotalGoldPerSecond );
			BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetGainedAutoGold ( m_generateTotalGoldPerSecond );

			m_generateTimer -= m_generateLatency;
		}
	}
	
	
	public void RefreshMineData()
	{
		GetMineData ( m_mineLevel );
	}
	
	
	private void GetMineData( int mineLevel )
	{
		// The bonus raises only per-second output, as rate × (1 + bonus): 100 gold/s with a bonus
		// of 0.2 gives 120. Per-tap output is unchanged.
		double bonus = BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseGoldMining);
		
		// mineLevel only picks the branches; the numbers come from GNBDataManager's mineData
		// records, whatever level those were loaded for.
		if ( mineLevel > 0 )
		{
			// current level
			m_mineLevelData = BlSingleton<GNBDataManager>.Instance.mineData.data;
			
			// setting generate gold per tap
			m_generateTotalGoldPerTap	= CurrencyHelper.GetExponentialCurrencyToTotal ( m_mineLevelData.outputPerTapping , ( int )m_mineLevelData.outputPerTappingExponent );
			
			// setting generate gold per second
			m_generateTotalGoldPerSecond = CurrencyHelper.GetExponentialCurrencyToTotal ( m_mineLevelData.outputPerSecond , ( int )m_mineLevelData.outputPerSecondExponent );

			m_generateTotalGoldPerSecond += m_generateTotalGoldPerSecond * bonus;
		}
		
		if ( mineLevel < m_mineMaxLevel )
		{
			// next level
			m_mineNextLevelData						= BlSingleton<GNBDataManager>.Instance.mineData.nextData;
			m_generateTotalGoldPerTapNextLevel		= CurrencyHelper.GetExponentialCurrencyToTotal ( m_mineNextLevelData.outputPerTapping , ( int )m_mineNextLevelData.outputPerTappingExponent );
			m_generateTotalGoldPerSecondNextLevel	= CurrencyHelper.GetExponentialCurrencyToTotal ( m_mineNextLevelData.outputPerSecond , ( int )m_mineNextLevelData.outputPerSecondExponent );
			
			m_generateTotalGoldPerSecondNextLevel += m_generateTotalGoldPerSecondNextLevel * bonus;

			// levelup data
			m_requireLevelupTotalEnzyme				= CurrencyHelper.GetExponentialCurrencyToTotal ( m_mineNextLevelData.requiredEnzymeAmount , ( int )m_mineNextLevelData.requiredEnzymeAmountExponent );
		

			// implant skill add
			m_requireLevelupTotalEnzyme *= ( 1 - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_Production ) );
			
			// The implant discount above scales the total first, so 1000 with a Cost_Production
			// value of 0.1 becomes 900, which is then split into amount and exponent.
			CurrencyHelper.GetTotalCurrencyToExponential( m_requireLevelupTotalEnzyme , out m_requireLevelupEnzymeAmount , out m_requireLevelupEnzymeExponent );
		}
		else
		{
			// MAX
			GNBDataTableFactoryGoldRecord maxLevelData	= BlSingleton<GNBDataTableFactoryGold>.Instance.Get ( m_mineMaxLevel );
			// At max level the next-level figures show the max level's own output, and the cost
			// fields are zeroed.
			m_generateTotalGoldPerSecondNextLevel	= CurrencyHelper.GetExponentialCurrencyToTotal ( maxLevelData.outputPerSecond , ( int )maxLevelData.outputPerSecondExponent );
			m_generateTotalGoldPerTapNextLevel		= CurrencyHelper.GetExponentialCurrencyToTotal ( maxLevelData.outputPerTapping , ( int )maxLevelData.outputPerTappingExponent );

			m_generateTotalGoldPerSecondNextLevel	+= m_generateTotalGoldPerSecondNextLevel * bonus;
			
			// levelup button deactive
			m_requireLevelupEnzymeAmount			= 0;
			m_requireLevelupEnzymeExponent          = 0;
			m_requireLevelupTotalEnzyme				= 0;
		}
	}

	private void AddCurrentGold( double amount )
	{
		// Gold is left unchanged while the factory is closed.
		if ( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false )
		{
			return;
		}
		
		double gold = ( double )BlSingleton<GameSaveDataManager>.Instance.resource.gold;
		
		// add gold for amount
		gold += amount;
		
		BlSingleton<GameSaveDataManager>.Instance.resource.gold = gold;
	}
	
	
	public void OnLevelUpButtonClicked()
	{
		// The upgrade is blocked when the tutorial does not allow the SubMenu_Upgrade action.
		if ( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid ( TutorialSubStepUserAction.Type.SubMenu_Upgrade ) == false )
			return;
		
		// check requirements
		if ( BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < m_requireLevelupTotalEnzyme )
			return;
		
		double enzyme = ( double )BlSingleton<GameSaveDataManager>.Instance.resource.enzyme;
		
		// consume token
		enzyme -= m_requireLevelupTotalEnzyme;
		
		BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = enzyme;
		
		// level up
		m_mineLevel += 1;
		
		// save level
		BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel = m_mineLevel;
		
		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedMineLevelupCurrency ( m_requireLevelupTotalEnzyme );
		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetMineLevel ( 1 );

		// The mine records must be reloaded for the new level before GetMineData, which reads
		// those records rather than the level number.
		BlSingleton<GNBDataManager>.Instance.mineData.LoadData ( m_mineLevel );
		
		GetMineData ( m_mineLevel );
	}
	
	public void OnMineTapButtonClicked()
	{
		AddCurrentGold ( m_generateTotalGoldPerTap );
		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetGainedTappingGold ( m_generateTotalGoldPerTap );
	}
	
	#endregion

}
