/*
 * Base for info messages whose text is set once in Start from the subclass's RequireLevel, in bold
 * at the mid font size.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GNBRequireMessage : UIInfoMessage
{
    Text m_text;

    protected abstract string RequireLevel();

    protected override void OnAwake()
    {
        m_text = GetComponentInChildren<Text>();
    }

	void Start ()
    {
        m_text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, RequireLevel());
	}
}
