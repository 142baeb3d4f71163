/*
 * Shows a popup with a title, a sprite and one button, and is reused rather than destroyed.
 * OnStart wires the button to close the popup, and Initialize adds the caller's own click handler
 * alongside it and sets the texts and image. When the close animation ends, the popup is cleared,
 * its listeners are reset to only the close handler, and the object is deactivated, ready for the
 * next Initialize.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPopupImageOneButton : UIPopup
{
	[SerializeField]
	protected UILayerButton m_button;

	[SerializeField]
	protected Image m_contextImage;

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
		SetTitleText(string.Empty);
		SetContextImage(null);
		// Clearing the button and its listeners here removes the handler from the last Initialize,
		// so the caller's action cannot fire again on the next showing.
		m_button.ButtonText.text = string.Empty;
		m_button.UIButton.onClick.RemoveAllListeners();
		m_button.UIButton.onClick.AddListener(OnButtonClicked);
		base.gameObject.SetActive(false);
	}

	protected override void OnAwake()
	{
	}

	protected override void OnStart()
	{
		if (m_button != null)
		{
			m_button.UIButton.onClick.AddListener(OnButtonClicked);
		}
	}

	private void Update()
	{
		// Escape fires the button's whole onClick list, so the caller's handler runs just as it
		// would on a real click.
		if (Input.GetKeyDown(KeyCode.Escape) && !m_bClosing)
		{
			m_button.UIButton.onClick.Invoke();
		}
	}

	public void Initialize(string titleText, Sprite contextImage, string buttonText, UnityAction onClick)
	{
		SetButton(ref m_button, buttonText, onClick);
		SetTitleText(titleText);
		SetContextImage(contextImage);
	}

	public void SetContextImage(Sprite spriteImage)
	{
		m_contextImage.sprite = spriteImage;
		if (spriteImage != null)
		{
			// The image's size is set from the sprite's pixel rect, fitted by ResizeImage, and is
			// kept as it was when the sprite is null.
			m_contextImage.rectTransform.sizeDelta = ResizeImage(spriteImage.rect.size);
		}
	}

	protected void SetButton(ref UILayerButton button, string buttonText, UnityAction onclick)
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
	/// Scales spriteSize to fit MaxImageSize without changing its aspect ratio. Sprites smaller on
	/// both axes keep their size. For example, with a max of (400,300), a (800,200) sprite gets
	/// height 300 and width 1200, which is too wide, so it becomes (400,100).
	/// </summary>
	private Vector2 ResizeImage(Vector2 spriteSize)
	{
		Vector2 result = default(Vector2);
		Vector2 maxImageSize = MaxImageSize;
		if (spriteSize.x < MaxImageSize.x && spriteSize.y < MaxImageSize.y)
		{
			maxImageSize = spriteSize;
		}
		result.y = maxImageSize.y;
		result.x = result.y * spriteSize.x / spriteSize.y;
		if (result.x > MaxImageSize.x)
		{
			result.x = maxImageSize.x;
			result.y = result.x * spriteSize.y / spriteSize.x;
		}
		return result;
	}
}
