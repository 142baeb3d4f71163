/*
 * Shows the implant introduction panel only until the player has opened an implant: Awake hides
 * the object when the saved openImplant collection is non-empty. Start fills the explanation and
 * three step texts from the string table, each with a bold Step label above bold italic step text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImplantExplain : MonoBehaviour
{
    [SerializeField]
    private Text m_explainText;
    [SerializeField]
    private Text m_effect1Text;
    [SerializeField]
    private Text m_effect2Text;
    [SerializeField]
    private Text m_effect3Text;	

    private void Awake()
    {
        CheckImplantExplain();
    }

    private void Start()
    {
        InitializeText();
    }

    /// <summary>
    /// Only ever hides the panel; this method does not re-activate it when the collection is empty.
    /// </summary>
    public void CheckImplantExplain()
    {
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count > 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void InitializeText()
    {
        m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("imp065"));

        // Each step joins a Small_A label ending in a newline with Small_B italic text, so the
        // label sits on its own line above the text.
        m_effect1Text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, "Step1\n") +
                             LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp061"));

        m_effect2Text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, "Step2\n") +
                             LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp062"));

        m_effect3Text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, "Step3\n") +
                             LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp063"));
    }
}
