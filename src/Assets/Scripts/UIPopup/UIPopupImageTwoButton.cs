/*
 * Shows a popup with a title, a sprite and two buttons, opening and closing with a scale
 * animation. Initialize labels the buttons, adds the caller's callbacks next to the close handler
 * that OnStart attaches, and sets the title and the image, sized to fit UIPopup.MaxImageSize. When
 * the close animation ends, the popup blanks its content, strips button listeners back to the
 * close handler and deactivates itself so it can be shown again. Escape presses the left button
 * unless a close is under way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupImageTwoButton : UIPopup
{
	[SerializeField]
	protected UILayerButton m_leftButton;

	[SerializeField]
	protected UILayerButton m_rightButton;

	[SerializeField]
	protected Image m_contextImage;

	#region UIPopup
	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	/// <summary>
	/// Clearing happens here rather than in Reset, so callbacks from one showing are gone before
	/// the next Initialize adds new ones.
	/// </summary>
	protected override void OnFinishClosedAnimation()
	{
		SetTitleText(string.Empty);
		SetContextImage(null);

		m_leftButton.ButtonText.text = string.Empty;
		m_leftButton.UIButton.onClick.RemoveAllListeners();
		m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);

		m_rightButton.ButtonText.text = string.Empty;
		m_rightButton.UIButton.onClick.RemoveAllListeners();
		m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);

		gameObject.SetActive(false);
	}
	#endregion //UIPopup

	#region Monobehaviour
	protected override void OnAwake()
	{
	}

	protected override void OnStart()
	{
		if (m_leftButton != null)
		{
			m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
		}

		if (m_rightButton != null)
		{
			m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && m_bClosing == false)
		{
			m_leftButton.UIButton.onClick.Invoke();
		}
	}
	#endregion //Monobehaviour

	public void Initialize(string titleText, Sprite contextImage, string leftButtonText, string rightButtonText, UnityEngine.Events.UnityAction leftOnClick, UnityEngine.Events.UnityAction rightOnClick)
	{
		SetButton(ref m_leftButton, leftButtonText, leftOnClick);
		SetButton(ref m_rightButton, rightButtonText, rightOnClick);
		
		SetTitleText(titleText);
		SetContextImage(contextImage);
	}

	public void SetContextImage(Sprite spriteImage)
	{
		m_contextImage.sprite = spriteImage;

		//사이즈 세팅
		if (spriteImage != null)
		{
			var resizedSize = ResizeImage(spriteImage.rect.size);
			m_contextImage.rectTransform.sizeDelta = resizedSize;
		}
	}

	protected void SetButton(ref UILayerButton button, string buttonText, UnityEngine.Events.UnityAction onclick)
	{
		if (button != null)
		{
			button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, buttonText);
			if (onclick != null)
			{
				button.UIButton.onClick.AddListener(onclick);
			}
		}
	}

	public override void Reset()
	{
		base.Reset();
	}

	public void OnButtonClicked()
	{
		Close();
	}

	/// <summary>
	/// Fits the sprite inside MaxImageSize while keeping its aspect ratio; a sprite smaller on both
	/// axes keeps its own size. With a limit of 600x400, a 1200x300 sprite first gets height 400
	/// and width 1600, which is too wide, so the width becomes 600 and the height 150.
	/// </summary>
	private Vector2 ResizeImage(Vector2 spriteSize)
	{
		Vector2 res = new Vector2();

		Vector2 target = UIPopup.MaxImageSize;
		if (spriteSize.x < UIPopup.MaxImageSize.x && spriteSize.y < UIPopup.MaxImageSize.y)
		{
			target = spriteSize;
		}
		res.y = target.y;
		res.x = res.y * spriteSize.x / spriteSize.y;


		if (res.x > UIPopup.MaxImageSize.x)
		{

			res.x = target.x;
			res.y = res.x * spriteSize.y / spriteSize.x;

		}

		return res;
	}
}
