/*
 * Drives the mine's gold panel: it shows the level and the current and next-level gold per second
 * and per tap, enables the level-up button from enzyme and max level, and handles taps on the mine
 * button. Its data comes from the UIMineManager singleton, which is asked to refresh on Start and
 * on each re-enable after Start has run. A tap hides the tap cursor and resets its timer, and
 * UpdateSequencial counts up and shows the cursor again once the timer reaches the latency. Every
 * text refresh clears and reuses one StringBuilder.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;
using VelmeTo;
using UnityEngine.EventSystems;

public class UIMineGoldCell : MonoBehaviour
{
	#region protected member variable

	/// <summary>
	/// Shared buffer for every text refresh; it is created in Awake so it exists before Start.
	/// </summary>
	protected StringBuilder m_strBuilder;

	#endregion

	#region public member variable

	public Text					m_levelText;
	public Text					m_abilityText;
	public Text					m_nextLevelText;
	public Text					m_nextAbilityText;
	/// <summary>
	/// Public, but Awake overwrites it with the first UIDoubleTextButton found in the children.
	/// </summary>
	public UIDoubleTextButton	m_mineLevelupButton;
	#endregion

	#region private member variable
	
	private UIMineTapEffectManager	m_tapEffectManager;
	private UIMineTapCursor			m_tapCursor;
	private UIMineFactoryLayer		m_goldFactoryLayer;
	/// <summary>
	/// Set at the end of Start, so OnEnable skips refreshing on the first enable, before Start has
	/// run.
	/// </summary>
	private bool					m_bInitialize = false;
	#endregion

	
	#region private member function

	public UIMineGoldCell()
	{
	}

	void Awake ()
	{
		m_strBuilder			= new StringBuilder();
		m_goldFactoryLayer		= GetComponentInParent<UIMineFactoryLayer>();
		m_tapCursor				= GetComponentInChildren<UIMineTapCursor>();
		m_tapEffectManager		= GetComponentInChildren<UIMineTapEffectManager>();
		m_mineLevelupButton		= GetComponentInChildren<UIDoubleTextButton>();
	}

	/// <summary>
	/// The manager data is refreshed first, so the texts and button state read current values.
	/// </summary>
	void Start()
	{
		m_mineLevelupButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold ( FontSizeType.Mid_B , BlSingleton<StringDataTable>.Instance.Get ( "min002" ) );
		BlSingletonNoneObject<UIMineManager>.Instance.RefreshMineData ();
		RefreshLevelUpButtonText ();
		RefreshAbilityText ();
		RefreshNextAbilityText ();
		CheckButtonState();
		m_bInitialize = true;
	}

	void Update()
	{
		// Polled every frame, so the button follows enzyme changes without any event.
		CheckButtonState();

		if ( m_tapCursor.ActiveSelf )
			m_tapCursor.PlayAnimation();
	}




	/// <summary>
	/// The number of UpdateSequencial ticks after a tap before the cursor reappears; the timer
	/// starts equal to it so the cursor can show on the first tick.
	/// </summary>
	private int m_tapCursorReplaceLatency = 2;
	private int m_tapCursorReplaceTimer = 2;

	// update every second
	public void UpdateSequencial()
	{
		m_tapCursorReplaceTimer += 1;
		
		// After a tap resets the timer to 0, two calls bring it to 2 and the cursor returns; later
		// ticks keep counting but do nothing while it is visible.
		if ( m_tapCursorReplaceTimer >= m_tapCursorReplaceLatency && m_tapCursor.ActiveSelf == false )
		{
			m_tapCursor.gameObject.SetActive ( true );
		}
	}

	void OnEnable ()
	{
		if ( m_bInitialize )
		{
			BlSingletonNoneObject<UIMineManager>.Instance.RefreshMineData();
			RefreshLevelUpButtonText ();
			RefreshAbilityText ();
			RefreshNextAbilityText ();
		}
		
		// Reset to the latency so the cursor is shown on the next tick after re-enabling.
		m_tapCursorReplaceTimer = m_tapCursorReplaceLatency;
	}
	
	public void OnLevelUpButtonClicked()
	{
		BlSingletonNoneObject<UIMineManager>.Instance.OnLevelUpButtonClicked();
		
		// The texts are refreshed after the manager handles the level-up, so they show the new
		// level and cost.
		RefreshAbilityText ();
		RefreshNextAbilityText ();
		RefreshLevelUpButtonText ();
		
		BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav" , 1.0f , false);
		
		CheckButtonState();
	}

	public void OnMineTapButtonClicked ( RectTransform buttonTransform )
	{
		// Touch handling is used when the active input module is a TouchInputModule; otherwise the
		// mouse position is used.
		if ( EventSystem.current.currentInputModule is TouchInputModule )
			OnMineTapButtonClicked_Touch ( buttonTransform );
		else
			OnMineTapButtonClicked_Mouse ( buttonTransform );
	}

	public void OnMineTapButtonClicked_Touch ( RectTransform buttonTransform )
	{
		// Only touches that began this frame count, and the loop stops at the first one inside the
		// button, so one call handles at most one tap.
		for ( int i = 0 ; i < Input.touchCount ; ++ i )
		{
			if ( Input.touches[ i ].phase == TouchPhase.Began )
			{
				bool bResult = CheckButtonClicked ( buttonTransform , Input.touches[ i ].position );
				
				if ( bResult == true )
				{
					// tap cursor deactive
					m_tapCursor.gameObject.SetActive ( false );
					// Zeroing the timer lets UpdateSequencial bring the cursor back after the
					// latency.
					m_tapCursorReplaceTimer = 0;
					m_tapEffectManager.PlayEffect ( Input.touches[ i ].position );
					BlSingletonNoneObject<UIMineManager>.Instance.OnMineTapButtonClicked();
					BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_mine_tap(-1d).wav", 1.0f , false);
					m_goldFactoryLayer.RefreshCurrentGoldText ( false );
					break;
				}
			}
		}
	}
	
	
	public void OnMineTapButtonClicked_Mouse ( RectTransform buttonTransform )
	{
		bool bResult = CheckButtonClicked ( buttonTransform , Input.mousePosition );
		
		if ( bResult == false )
			return;
		
		// tap cursor deactive
		m_tapCursor.gameObject.SetActive ( false );
		m_tapCursorReplaceTimer = 0;
		m_tapEffectManager.PlayEffect( Input.mousePosition );
		BlSingletonNoneObject<UIMineManager>.Instance.OnMineTapButtonClicked();
		BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_mine_tap(-1d).wav", 1.0f , false);
		m_goldFactoryLayer.RefreshCurrentGoldText ( false );
	}

	private bool CheckButtonClicked ( RectTransform buttonTransform , Vector3 mousePosition )
	{
		// The hit test is given the factory layer's RealScale along with the rect and the screen
		// position.
		bool bResult = UIResolution.CheckPositionInRect( buttonTransform  , m_goldFactoryLayer.RealScale , mousePosition );
		
		return bResult;
	}
	
	private void CheckButtonState ()
	{
		// Disabled when enzyme is below the total level-up cost or the mine is at max level; the
		// second argument is true in both branches.
		if ( BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < BlSingletonNoneObject<UIMineManager>.Instance.RequireLevelupTotalEnzyme ||
		    BlSingletonNoneObject<UIMineManager>.Instance.MineLevel >= BlSingletonNoneObject<UIMineManager>.Instance.MineMaxLevel )
		{
			m_mineLevelupButton.SetButtonInteractable ( false , true );
		}
		else
		{
			m_mineLevelupButton.SetButtonInteractable ( true , true );
		}
	}
	
	private void RefreshAbilityText()
	{
		// Setting Length to 0 clears the shared builder before each text.
		m_strBuilder.Length = 0;
		m_strBuilder.AppendFormat( "Lv. <color=#15D0FFff>{0:0}</color>" , BlSingletonNoneObject<UIMineManager>.Instance.MineLevel );
		LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_B , m_strBuilder );
		m_levelText.text = m_strBuilder.ToString();
		
		
		m_strBuilder.Length = 0;
		string goldPerSecondAbility = BlSingleton<StringDataTable>.Instance.Get( "min003" );
		string goldPerTapAbility = BlSingleton<StringDataTable>.Instance.Get( "min005" );
		
		// The localized strings are format patterns; each one gets a coloured, exponent-formatted
		// value and takes one line.
		m_strBuilder.AppendFormat( goldPerSecondAbility , string.Format( "<color=#ffA000>+{0}</color>" , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerSecond ) ) );
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendFormat( goldPerTapAbility , string.Format( "<color=#ffA000>+{0}</color>" , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerTap ) ) );
		m_strBuilder.AppendLine();
		LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Small_A , m_strBuilder );
		m_abilityText.text = m_strBuilder.ToString();
	}
	
	private void RefreshNextAbilityText()
	{
		// check max level
		if ( BlSingletonNoneObject<UIMineManager>.Instance.MineLevel >= BlSingletonNoneObject<UIMineManager>.Instance.MineMaxLevel )
		{
			m_nextLevelText.gameObject.SetActive ( false );
			m_nextAbilityText.gameObject.SetActive ( false );
		}
		else
		{
			m_nextLevelText.gameObject.SetActive ( true );
			m_nextAbilityText.gameObject.SetActive ( true );
		}
		
		m_nextLevelText.text = LanguageFontSizeDataTable.SetFontSize_Bold ( FontSizeType.Mid_B , BlSingleton<StringDataTable>.Instance.Get( "min009" ) );

		m_strBuilder.Length = 0;
		
		string goldPerSecondAbility = BlSingleton<StringDataTable>.Instance.Get ( "min003" );
		string goldPerTapAbility = BlSingleton<StringDataTable>.Instance.Get ( "min005" );
		
		m_strBuilder.AppendFormat ( goldPerSecondAbility , string.Format( "<color=#ffA000>+{0}</color>" , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerSecondNextLevel  ) ) );
		
		m_strBuilder.AppendLine();
		
		m_strBuilder.AppendFormat ( goldPerTapAbility , string.Format( "<color=#ffA000>+{0}</color>" , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerTapNextLevel ) ) );
		
		m_strBuilder.AppendLine();
		LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Small_A , m_strBuilder );
		m_nextAbilityText.text = m_strBuilder.ToString();
	}
	
	private void RefreshLevelUpButtonText()
	{
		// The cost is shown from the manager's amount-and-exponent pair rather than from a total.
		m_mineLevelupButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold ( FontSizeType.Small_A , BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent ( BlSingletonNoneObject<UIMineManager>.Instance.RequireLevelupEnzymeAmount , BlSingletonNoneObject<UIMineManager>.Instance.RequireLevelupEnzymeExponent ) );
	}
	
	#endregion
}
