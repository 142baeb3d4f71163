/*
 * A popup with a title, a body text and one button, opened and closed with a scale animation. The
 * button carries OnButtonClicked, which routes through the overridable OnButtonClicked_Context to
 * Close; Initialize can add a caller callback next to it, and Reset removes such callbacks and
 * reattaches the close handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupOneButton : UIPopup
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
	protected UILayerButton m_button;

	[SerializeField]
	protected Text m_contextText;

	protected virtual void OnButtonClicked_Context()
	{
		Close();
	}

	/// <summary>
	/// Empty hook that OnStart calls with the button's label; distinct from the public string
	/// overload, which sets the label text.
	/// </summary>
	protected virtual void SetButtonText(Text text)
	{
	}

	protected override void OnAwake()
	{
		// Replaces any serialized references with the first UILayerButton and the second Text in
		// the hierarchy.
		m_button = GetComponentInChildren<UILayerButton>();
		m_contextText = GetComponentsInChildren<Text>()[1];
	}

	protected override void OnStart()
	{
		if (m_button != null)
		{
			SetButtonText(m_button.ButtonText);
			m_button.UIButton.onClick.AddListener(OnButtonClicked);
		}
	}

	public void Initialize(string titleText, string context, string buttonText, UnityEngine.Events.UnityAction onButtonClick = null)
	{
		SetButtonText(buttonText);
		SetTitleText(titleText);
		SetContextText(context);

		if (onButtonClick != null)
		{
			m_button.UIButton.onClick.AddListener(onButtonClick);
		}
	}

	public override void Reset()
	{
		base.Reset();

		SetTitleText(string.Empty);
		SetContextText(string.Empty);
		m_button.ButtonText.text = string.Empty;
		m_button.UIButton.onClick.RemoveAllListeners();
		m_button.UIButton.onClick.AddListener(OnButtonClicked);
	}

	public void OnButtonClicked()
	{
		OnButtonClicked_Context();
	}

	public void SetContextText(string contextText)
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, contextText);
	}

	public void SetButtonText(string buttonText)
	{
		m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, buttonText);
	}
}
