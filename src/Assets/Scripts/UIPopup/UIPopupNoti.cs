/*
 * A notice popup with a title and one bold body text, opened and closed with a scale animation and
 * deactivated once closed so UIPopupManager can reuse it; Reset blanks both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupNoti : UIPopup
{
	#region UIPopup
	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override void OnFinishClosedAnimation()
	{
		gameObject.SetActive(false);
	}
	#endregion //UIPopup

	[SerializeField]
	protected Text m_contextText;

	protected override void OnAwake()
	{
		if (m_contextText == null)
		{
			// Needs at least two Text children; the one at index 1 is used as the body.
			m_contextText = GetComponentsInChildren<Text>()[1];
		}
	}

	public void Initialize(string titleText, string context)
	{
		SetTitleText(titleText);
		SetContextText(context);
	}

	public override void Reset()
	{
		base.Reset();

		SetTitleText(string.Empty);
		SetContextText(string.Empty);
	}

	public void SetContextText(string contextText)
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, contextText);
	}
}
