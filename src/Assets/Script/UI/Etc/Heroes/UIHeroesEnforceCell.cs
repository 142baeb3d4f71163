/*
 * Base for one hero upgrade row. Subclasses persist the ability level and, through GetData, supply
 * the per-level values held in the protected fields; this class displays them and runs the
 * purchase. SetHeroType loads the level, fetches data and refreshes every label. Update
 * re-evaluates the level-up button each frame against the saved gold and enzyme. Costs are held
 * twice: an amount and exponent for display, and a total that is compared with and deducted from
 * the save data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public abstract class UIHeroesEnforceCell : MonoBehaviour 
{
    protected HeroScriptData.Identifier m_heroType = HeroScriptData.Identifier.Jason;
    protected StringBuilder m_strBuilder;

    protected Text m_abilityLevelText;
    protected Text m_abilityNameText;
    protected Text m_abilityExplainText;
    protected UIImageList m_levelUpImages;
    protected UIGlowEffectOnce m_levelUpEffect;

    protected UIDoubleTextButton m_abilityLevelUpButton;

    protected int m_abilityLevel;
    protected int m_abilityMaxLevel;

    protected double m_abilityPowerAmount;
    protected int m_abilityPowerExponent;
    protected double m_abilityPowerTotal;

    protected double m_requireGoldAmount;
    protected int m_requireGoldExponent;
    protected double m_requireGoldTotal;

    protected double m_requireEnzymeAmount;
    protected int m_requireEnzymeExponent;
    protected double m_requireEnzymeTotal;

    protected bool m_bInitialize = false;

    public HeroScriptData.Identifier HeroType { get { return m_heroType; } }

    protected abstract void GetData( HeroScriptData.Identifier heroType, int level );
    protected abstract void LoadLevel();
    protected abstract void SaveLevel();
    protected abstract void RefreshAbilityNameText();
    protected abstract void RefreshAbilityExplainText();
    protected virtual void OnLevelUp()
    { }

    void Awake()
    {
        m_strBuilder = new StringBuilder();

        // Text order in the hierarchy decides roles: level, then name, then explanation. Any Text
        // inside the button must come after these three.
        Text[] textes = GetComponentsInChildren<Text>();
        m_abilityLevelText = textes[0];
        m_abilityNameText = textes[1];
        m_abilityExplainText = textes[2];
        m_levelUpImages = GetComponentInChildren<UIImageList>();
        m_levelUpEffect = GetComponentInChildren<UIGlowEffectOnce>();
        // The glow stays hidden until a level-up turns it on.
        m_levelUpEffect.gameObject.SetActive( false );
        
        m_abilityLevelUpButton = GetComponentInChildren<UIDoubleTextButton>();
    }

    void Start()
    {
        // Start runs after the first OnEnable, so the very first OnEnable skips its refresh.
        m_bInitialize = true;
    }

    void Update()
    {
        CheckButtonState();
    }

    public void UpdateInfo()
    { }

    public void SetHeroType( HeroScriptData.Identifier heroType )
    {
        m_heroType = heroType;

        LoadLevel();
        // LoadLevel has to come first because GetData reads m_abilityLevel.
        GetData( m_heroType, m_abilityLevel );
        RefreshAllInfo();
    }

    void OnEnable()
    {
        if( m_bInitialize )
        {
            // Re-enabling refreshes only the cost labels; the level, name and explanation text
            // keep their last values.
            GetData( m_heroType, m_abilityLevel );
            RefreshRequireGoldInfo();
            RefrshRequireEnzymeInfo();
        }
    }

    protected bool CheckRequireCurrency()
    {
        // Both currencies must cover their totals. Either one falling short, such as 900 gold
        // against a total of 1000, fails the check.
        bool result = true;

        if( BlSingleton<GameSaveDataManager>.Instance.resource.gold < m_requireGoldTotal
            || BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < m_requireEnzymeTotal )
        {
            result = false;
        }

        return result;        
    }

    protected void CheckButtonState()
    {
        // Polled every frame from Update, so the button follows currency changes made elsewhere.
        // It also stays disabled once m_abilityLevel reaches m_abilityMaxLevel.
        if( CheckRequireCurrency() && m_abilityLevel < m_abilityMaxLevel )
        {
            m_abilityLevelUpButton.SetButtonInteractable( true );
        }
        else
        {
            m_abilityLevelUpButton.SetButtonInteractable( false );
        }
    }

    public void OnLevelUpButtonClicked()
    {
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.SubMenu_Upgrade ) == false ) {
            return;
        }
        
        if( CheckRequireCurrency() == false )
            return;

        // The costs deducted here are the totals fetched for the previous level, because GetData
        // only runs afterwards for the new level. SaveLevel follows the increment so the raised
        // level is the one stored.
        m_abilityLevel++;
        BlSingleton<GameSaveDataManager>.Instance.resource.gold -= m_requireGoldTotal;
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme -= m_requireEnzymeTotal;

        SaveLevel();
        OnLevelUp();
        GetData( m_heroType, m_abilityLevel );
        RefreshAllInfo();

        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav" );

        m_levelUpEffect.gameObject.SetActive( true );
        // The glow image index is the hero's enum value minus one, the same mapping
        // UIHeroesEnforce uses before clamping.
        m_levelUpImages.SetImage( (int)m_heroType - 1 );
        m_levelUpEffect.StartAnimation( 0.5f );

        // Re-checked immediately so the button reflects the new cost and the remaining currency.
        CheckButtonState();
    }

    void RefreshAllInfo()
    {
        RefreshAbilityLevelText();
        RefreshAbilityNameText();
        RefreshAbilityExplainText();
        RefreshRequireGoldInfo();
        RefrshRequireEnzymeInfo();
    }

    protected void RefreshAbilityLevelText()
    {
        // Setting Length to 0 reuses the builder; level 3 produces "Lv.3".
        m_strBuilder.Length = 0;
        m_strBuilder.Append( "Lv." );
        m_strBuilder.Append( m_abilityLevel );

        m_abilityLevelText.text = m_strBuilder.ToString();
    }

    string RefreshRequireInfo( double amount, int exponent )
    {
        // Formatting of the amount and exponent pair is left to ExpMarkDataTable.
        return BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent( amount, exponent );
    }

    protected void RefreshRequireGoldInfo()
    {
        m_abilityLevelUpButton.ButtonText.text = RefreshRequireInfo( m_requireGoldAmount, m_requireGoldExponent );
    }

    protected void RefrshRequireEnzymeInfo()
    {
        m_abilityLevelUpButton.SecondText.text = RefreshRequireInfo( m_requireEnzymeAmount, m_requireEnzymeExponent );
    }
}
