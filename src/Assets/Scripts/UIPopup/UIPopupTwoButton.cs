/*
 * A popup with a title, a body text and two buttons, opened and closed with a scale animation and
 * deactivated when closed. Both buttons close the popup through OnButtonClicked, attached in
 * OnAwake; Initialize adds caller callbacks on top, so a press runs the callback and closes. Reset
 * blanks texts and labels and removes everything but the close handler, which UIPopupManager calls
 * before each reuse.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPopupTwoButton : UIPopup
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
		this.gameObject.SetActive(false);
	}
	#endregion //UIPopup

	[SerializeField]
	protected UILayerButton m_leftButton;

	[SerializeField]
	protected UILayerButton m_rightButton;

	[SerializeField]
	protected Text m_contextText;

	#region Monobehaviour
	protected override void OnAwake()
	{
		// Button order follows the hierarchy: the first found becomes left and the second right;
		// at least two buttons and two Text children are required.
		UILayerButton[] uiButton = GetComponentsInChildren<UILayerButton>();
		m_leftButton = uiButton[0];
		m_rightButton = uiButton[1];
		m_contextText = GetComponentsInChildren<Text>()[1];

		m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
		m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
	}
	#endregion //Monobehaviour

	public void Initialize(string titleText, string context, string leftButtonText, string rightButtonText, UnityEngine.Events.UnityAction leftOnClick, UnityEngine.Events.UnityAction rightOnClick)
	{
		SetButton(ref m_leftButton, leftButtonText, leftOnClick);
		SetButton(ref m_rightButton, rightButtonText, rightOnClick);

		SetTitleText(titleText);
		SetContextText(context);
	}

	public override void Reset()
	{
		base.Reset();

		SetTitleText(string.Empty);
		SetContextText(string.Empty);

		m_leftButton.ButtonText.text = string.Empty;
		m_leftButton.UIButton.onClick.RemoveAllListeners();
		m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);

		m_rightButton.ButtonText.text = string.Empty;
		m_rightButton.UIButton.onClick.RemoveAllListeners();
		m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
	}

	public void SetContextText(string contextText)
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, contextText);
	}

	private void SetButton(ref UILayerButton button, string buttonText, UnityEngine.Events.UnityAction onclick)
	{
		if (button != null)
		{
			// A null callback leaves the button with only its close handler.
			button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, buttonText);
			if (onclick != null)
			{
				button.UIButton.onClick.AddListener(onclick);
			}
		}
	}

    public void OnButtonClicked()
    {
		Close();
	}
}
