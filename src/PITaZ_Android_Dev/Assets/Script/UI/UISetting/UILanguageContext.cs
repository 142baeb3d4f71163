/*
 * Language picker: every button resolves one language name from the string table and hands it to
 * ChangeLanguage. ChangeLanguage clears the current navigation layer, saves the choice and reloads
 * the data scene, so that all text is rebuilt in the new language.
 */
using UnityEngine;

public class UILanguageContext : UISettingInterface
{
    /// <summary>
    /// Order matters: the layer is cleared, the setting is saved, the scene stops updating and
    /// frees memory, and only then does the new scene load. Freeing memory first means nothing
    /// still runs against released data while the load begins.
    /// </summary>
    void ChangeLanguage(string languageID)
    {
        // Passing GNBLayer.None clears whichever navigation layer is open before the scene is torn
        // down.
        BlSingleton<UILayerController>.Instance.SetCurrentlayer(UILayerController.GNBLayer.None, null);

        ScenePlayManager scene = TZSceneHelper.Scene();
        
        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.SetLanguage(languageID);
        // Updates are stopped before the release, so the scene does not touch freed data during
        // this frame.
        scene.stopUpdate = true;
        scene.ReleaseMemoryForSceneReLoad();

        // Application.LoadLevel loads by scene name, so a scene with this exact name must be in
        // the build.
        Application.LoadLevel("ReloadDataAsync");

    }

    /// <summary>
    /// Clicks are ignored while buttonInteractable is false; UISettingLayer sets it false when it
    /// switches to this context and sets it true once the layer's open animation finishes.
    /// </summary>
    public void OnEnglishButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        // The stored value is the name that GetLanguageName returns, not the enum value.
        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.English));
    }

    public void OnKoreanButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Korean));
    }

    public void OnJapaneseButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Japanese));
    }

    public void OnChineseSimplifiedButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.ChineseSimplified));
    }

    public void OnChineseTraditionalButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.ChineseTraditional));
    }

    public void OnGermanButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.German));
    }

    public void OnSpanishButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Spanish));
    }

    public void OnFrenchButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.French));
    }

    public void OnItalianButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Italian));
    }

    public void OnPortugueseButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Portuguese));
    }

    public void OnRussianButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Russian));
    }

    public void OnTurkishButtonClicked()
    {
        if (buttonInteractable == false)
        {
            return;
        }

        ChangeLanguage(BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.Turkish));
    }
}
