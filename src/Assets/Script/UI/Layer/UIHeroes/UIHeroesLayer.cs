/*
 * Hero upgrade screen layer that links the hero selection tabs to the UIHeroesEnforce panel, so
 * picking a hero updates both. Once per second it refreshes the gold and enzyme labels and both
 * child panels. The selected hero is written to the level memory stream on exit and read back on
 * entry. The Closed event deactivates the layer's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroesLayer : UILayer 
{
    const float UPDATE_TIME = 1.0f;

    public Text m_heroesExplainText;
    UIHeroesSelectTapController m_selectController;
    UIHeroesEnforce m_heroEnforceLayer;
    
    public Text m_goldText;
    public Text m_enzymeText;

    /// <summary>
    /// Starting the timer at the full interval makes the first OnUpdate refresh at once.
    /// </summary>
    float m_updateLatency = UPDATE_TIME;
    float m_updateTime = UPDATE_TIME;
    HeroScriptData.Identifier m_selectHero = HeroScriptData.Identifier.Jason;

    public override UILayerController.GNBLayer GNBType() { return UILayerController.GNBLayer.Heroes; }
    protected override UILayer.SceneAnimation OpenAnimation() { return UILayer.SceneAnimation.ScaleUp; }
    protected override UILayer.SceneAnimation CloseAnimation() { return UILayer.SceneAnimation.ScaleDown; }

    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        // The stream holds the selected hero as a single int at its start; OnLevelExit writes it
        // the same way.
        memoryStream.SeekToBegin();
        m_selectHero = (HeroScriptData.Identifier)memoryStream.ReadInt();
        SelectHero( m_selectHero );
    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        memoryStream.Write( (int)m_selectHero );
    }

    protected override void OnAwake()
    {
        m_heroesExplainText.text = "Enforce your heroes with\n gold and enzyme !!";

        m_selectController = GetComponentInChildren<UIHeroesSelectTapController>();
        m_heroEnforceLayer = GetComponentInChildren<UIHeroesEnforce>();

        // HeroCallBack receives layer events from the UILayer base, and only Closed is handled.
        m_callBack += HeroCallBack;
    }

    protected override void OnStart()
    {
        SelectHero( m_selectHero );
    }

    protected override void OnUpdate()
    {
        
        m_updateTime += Time.deltaTime;

        if( m_updateTime >= m_updateLatency )
        {
            RefreshCurrency();
            m_heroEnforceLayer.UpdateInfo();
            m_selectController.UpdateInfo();

            // Subtracting instead of zeroing keeps the overshoot: 1.03 s accumulated leaves 0.03 s
            // toward the next refresh.
            m_updateTime -= m_updateLatency;
        }
        
    }

    public void RefreshCurrency()
    {
        if( m_goldText != null )
        {
            m_goldText.text = CurrencyToString( BlSingleton<GameSaveDataManager>.Instance.resource.gold );
        }

        if( m_enzymeText != null )
        {
            m_enzymeText.text = CurrencyToString( BlSingleton<GameSaveDataManager>.Instance.resource.enzyme );
        }
    }

    protected override void Disable()
    {
        // Resetting to the interval makes the layer refresh immediately the next time it updates.
        m_updateTime = m_updateLatency;
    }    
    
    protected void HeroCallBack( UILayer layer, UILayer.EventLayer eventLayer )
    {
        switch( eventLayer )
        {
            case EventLayer.Closed:  m_rectTransform.gameObject.SetActive( false ); break;
        }    
    }

    public void OnJasonButtonClicked()
    {
        // During the tutorial, clicks the current step does not allow are ignored before any sound
        // plays.
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) == false ) {
            return;
        }

        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav" );
        SelectHero( HeroScriptData.Identifier.Jason );
    }

    public void OnAmyButtonClicked()
    {
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) == false ) {
            return;
        }

        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav" );
        SelectHero( HeroScriptData.Identifier.Amy );
    }

    public void OnKurtButtonClicked()
    {
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) == false ) {
            return;
        }

        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav" );
        SelectHero( HeroScriptData.Identifier.Kurt );
    }

    public void OnEdButtonClicked()
    {
        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav" );
        SelectHero( HeroScriptData.Identifier.Ed );
    }

    public void OnLarryButtonClicked()
    {
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) == false ) {
            return;
        }

        BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav" );
        SelectHero( HeroScriptData.Identifier.Larry );
    }

    public void OnHeroesClicked( HeroScriptData.Identifier heroType )
    {
        // Unlike the named button handlers, this handler plays no sound.
        if( BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) == false ) {
            return;
        }

        SelectHero( heroType );
    }

    void SelectHero( HeroScriptData.Identifier heroType )
    {
        m_selectHero = heroType;
        // The radio button index is the enum value minus one, matching the image index mapping in
        // UIHeroesEnforce.
        m_selectController.ClickRadioButton( (int)heroType - 1 );
        m_heroEnforceLayer.SetHeroType( heroType );
    } 
}
