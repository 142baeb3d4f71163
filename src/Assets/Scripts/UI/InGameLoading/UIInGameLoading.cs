/*
 * On Awake, fills the loading label with the localized string for key igl001 in bold at medium
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInGameLoading : MonoBehaviour
{
    [SerializeField]
    private Text m_loadingText;

    void Awake()
    {
        m_loadingText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("igl001"));
    }
}
