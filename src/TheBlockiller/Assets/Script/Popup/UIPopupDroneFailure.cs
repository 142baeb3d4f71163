/*
 * Shows a one-button failure popup with a fixed title and button label and a caller-supplied
 * message. The button or Escape closes it once, and the object is destroyed after the close
 * animation instead of being hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDroneFailure : UIPopupOneButton
{
	protected override void SetPopupTitleText(Text text)
	{
		text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
	}

	protected override void SetButtonText(Text text)
	{
		text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat007"));
	}

	protected override void OnButtonClicked_Context()
	{
		// m_bClosing stops repeated button or Escape presses from restarting Close while the
		// animation is running.
		if (!m_bClosing)
		{
			Close();
		}
	}

	protected override void OnFinishClosedAnimation()
	{
		Object.Destroy(base.gameObject);
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		// The background is switched on after the base setup, so this popup always shows it.
		m_background.gameObject.SetActive(true);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnButtonClicked_Context();
		}
	}

	public void InitializeDrone(string errorMsg)
	{
		SetMainContextText(errorMsg);
	}

	private void SetMainContextText(string text)
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, text);
	}
}
