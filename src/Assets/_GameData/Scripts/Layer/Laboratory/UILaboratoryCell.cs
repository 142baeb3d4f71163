using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

/// <summary>
/// 연구소 셀.
/// </summary>
public abstract class UILaboratoryCell : MonoBehaviour
{
	/// <summary>
	/// 버튼.
	/// </summary>
	protected UIDoubleTextButton			m_cellButton;
	/// <summary>
	/// 이미지.
	/// </summary>
	protected Image							m_cellImage;
	/// <summary>
	/// 이름 텍스트.
	/// </summary>
	public Text							m_titleText;
	/// <summary>
	/// 설명 텍스트.
	/// </summary>
	public Text							m_abilityText;
	/// <summary>
	/// 스트링 Builder.
	/// </summary>
	protected StringBuilder					m_strBuilder;

	/// <summary>
	/// 레벨 업 효과.
	/// </summary>
	protected UILaboratoryLevelUpEffect		m_levelUpEffect;
	/// <summary>
	/// 레벨.
	/// </summary>
	protected int							m_level;
	/// <summary>
	/// 초기화 여부.
	/// </summary>
	protected bool							m_bInitialize;

	/// <summary>
	/// 연구한 레벨 별 수치 표시.
	/// </summary>
	protected abstract string			AbilityValue();
	/// <summary>
	/// 연구소 타입.
	/// </summary>
	protected abstract GNBDataTableLab.Type	LaboratoryType();
	/// <summary>
	/// 연구소 이름.
	/// </summary>
	protected abstract string			LabCellName();


	/// <summary>
	/// Raises the awake event.
	/// </summary>
	protected virtual void OnAwake()
	{
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	protected virtual void OnStart()
	{
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Components are cached before OnAwake so subclasses can use them there.
		m_strBuilder = new StringBuilder();

		m_cellButton = GetComponentInChildren<UIDoubleTextButton>();
		m_cellImage = GetComponent<Image>();
		m_levelUpEffect = GetComponentInChildren<UILaboratoryLevelUpEffect>();

		OnAwake();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Set first so that OnEnable refreshes only once Start has loaded the level. On first
		// activation, OnEnable runs before Start.
		m_bInitialize = true;

		m_titleText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(LabCellName()));
		m_cellButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("lab007"));

		// The saved level is indexed by the lab type's enum value, the same index used for
		// labData.
		m_level = BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[(int)LaboratoryType()];

		OnStart();
		
		CheckButtonState();
		RefreshAllInfo();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Checked every frame because gold changes outside this cell.
		CheckButtonState();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		if(m_bInitialize)
		{
			RefreshAllInfo();
		}
	}


	/// <summary>
	/// Updates the info.
	/// </summary>
	public void UpdateInfo()
	{
		CheckButtonState();
	}

	/// <summary>
	/// Raises the clicked by unity event.
	/// </summary>
	public void OnClickedByUnity()
	{
		// During the tutorial, only the upgrade the current step expects is accepted.
		if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SelectLabUpgradeItem, LaboratoryType()) == false )
		{
			return;
		}

		if( CheckRequireCurrency() == false || CheckMaxLevel() == true)
		{
			return;
		}
		
		GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
		// The cost and the statistic below must be read before LoadData, which replaces the data
		// with the next level's.
		resource.gold -= BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].totalRequiredCurrencyNext;


		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedLabGold(LaboratoryType(), BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].totalRequiredCurrencyNext);

		// 레벨 상승
		m_level++;
		BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[(int)LaboratoryType()] = m_level;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav", 1.0f, false);
		m_levelUpEffect.StartAnimation(1.0f);

		// Reloads lab data for the new level so the next cost, current value and max-level check
		// reflect the upgrade.
		BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].LoadData(LaboratoryType(), m_level);

		BlSingleton<StatisticsDataManager>.Instance.labStatistics.SetLabData(LaboratoryType(), BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value);
		BlSingleton<StatisticsDataManager>.Instance.labStatistics.SetLabLevelUpCount(1);

		CheckButtonState();
		RefreshAllInfo();
	}


	/// <summary>
	/// Checks the require currency.
	/// </summary>
	/// <returns><c>true</c>, if require currency was checked, <c>false</c> otherwise.</returns>
	protected bool CheckRequireCurrency()
	{
		bool bCheck = true;
		
		// 현재 골드가 요구 골드보다 적으면 false 반환
		if( BlSingleton<GameSaveDataManager>.Instance.resource.gold < BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].totalRequiredCurrencyNext ) 
		{
			bCheck = false;
		}
		
		return bCheck;
	}

	/// <summary>
	/// 최대 레벨 체크.
	/// </summary>
	/// <returns><c>true</c>, if max level was checked, <c>false</c> otherwise.</returns>
	protected bool CheckMaxLevel()
	{
		return BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].IsMaxLevel(m_level);
	}

	/// <summary>
	/// Checks the state of the button.
	/// </summary>
	protected void CheckButtonState()
	{
		if(CheckRequireCurrency() && CheckMaxLevel() == false)
		{
			m_cellButton.SetButtonInteractable(true, true);
		}
		else
		{
			m_cellButton.SetButtonInteractable(false, true);
		}
	}

	/// <summary>
	/// Refreshs all info.
	/// </summary>
	private void RefreshAllInfo()
	{
		RefreshTextGoldValue();
		// AbilityValue returns a string it has already built, so clearing m_strBuilder in the next
		// call does not lose it.
		RefreshTextAbilityValue(AbilityValue());
	}

	/// <summary>
	/// Refreshs the text gold value.
	/// </summary>
	private void RefreshTextGoldValue()
	{
		string value;
		// At max level there is no next cost, so "0" is shown.
		if(CheckMaxLevel() == false)
		{
			value = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].nextData.requiredGoldAmount, (int)BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].nextData.requiredGoldAmountExponent);
		}
		else
		{
			value = "0";
		}
		
		m_cellButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, value);
	}

	/// <summary>
	/// Refreshs the text ability value.
	/// </summary>
	/// <param name="abilityExplain">Ability explain.</param>
	private void		 RefreshTextAbilityValue(string abilityExplain)
	{
		m_strBuilder.Length = 0;
		
		m_strBuilder.Append(abilityExplain);
		LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, m_strBuilder);
		m_abilityText.text = m_strBuilder.ToString();
	}

	/// <summary>
	/// Truncates amount to two decimals and reports whether the fractional part is above 0.01. For
	/// example, 12.345 becomes 1234 hundredths, 34 &gt; 1 gives true, and amount becomes 12.34. For
	/// 12.0 the result is false.
	/// </summary>
	protected bool IsContainPointValue(ref double amount)
	{
		bool value = false;

		amount *= 100;
		amount = Math.Floor(amount);
		
		if(amount % 100 > 1)
		{
			value = true;
		}
		
		amount *= 0.01;

		return value;
	}



	protected struct CurrencyValue
	{
		public double totalValue;
		public double amountValue;
		public int exponentValue;
	}


}
