/*
 * Base for popups that attach themselves to the scene's Canvas, size themselves to the screen and
 * open as soon as they are created. Subclasses pick an open and a close animation and fill in the
 * OnAwake, OnStart, SetPopupTitleText and finish hooks. Open and Close raise and lower
 * UILayerController's shared PopupCount, and in the "ScenePlay" scene they also tell the scene a
 * popup was enabled or disabled. The Scale animation is a coroutine that multiplies the
 * resolution-based localScale by a sine curve and then calls the matching finish hook.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIPopup : MonoBehaviour
{
	public enum AnimationType
	{
		None,
		Scale
	}

	public static Vector2 MaxImageSize = new Vector2(500f, 630f);

	protected RectTransform m_rectTransform;

	protected Image m_background;

	[SerializeField]
	protected Text m_popupTitleText;

	/// <summary>
	/// Set by Close and cleared by Reset; subclasses check it to ignore close requests that arrive
	/// while a close is already under way.
	/// </summary>
	protected bool m_bClosing;

	/// <summary>
	/// Set when a Scale open starts and cleared by Close and Reset. Open skips the PopupCount
	/// increment while this is true, and Reset gives the count back only when it is true.
	/// </summary>
	protected bool m_bOpening;

	private CanvasGroup m_backgroundGroup;

	public RectTransform rectTransform
	{
		get
		{
			return m_rectTransform;
		}
	}

	public bool IsClosing
	{
		get
		{
			return m_bClosing;
		}
	}

	public bool IsOpening
	{
		get
		{
			return m_bOpening;
		}
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual AnimationType CloseAnimationType()
	{
		return AnimationType.None;
	}

	protected virtual AnimationType OpenAnimationType()
	{
		return AnimationType.None;
	}

	protected virtual void SetPopupTitleText(Text text)
	{
	}

	protected virtual void OnFinishOpenedAnimation()
	{
	}

	protected virtual void OnFinishClosedAnimation()
	{
	}

	/// <summary>
	/// Puts the popup back in its unopened state: unit scale, no closing flag, its PopupCount slot
	/// released if it was opening, and the background hidden.
	/// </summary>
	public virtual void Reset()
	{
		m_rectTransform.localScale = Vector3.one;
		m_bClosing = false;
		if (m_bOpening)
		{
			m_bOpening = false;
			BlSingleton<UILayerController>.Instance.PopupCount--;
		}
		if (m_background != null)
		{
			m_background.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The steps run in a fixed order because ResizeByResolution needs the RectTransform and the
	/// Canvas scale factor. Open runs before OnAwake, so a subclass's OnAwake sees a popup that is
	/// already opening. This needs an Image on this object or a child, and also a Text whenever no
	/// title Text is serialized.
	/// </summary>
	private void Awake()
	{
		m_rectTransform = GetComponent<RectTransform>();
		Canvas canvas = Object.FindObjectOfType<Canvas>();
		base.transform.SetParent(canvas.transform, false);
		m_background = GetComponentInChildren<Image>();
		// Only the first Image found can serve as the dim background, and only when it is named
		// "UILayerBackground". Otherwise m_background stays null and every background step is
		// skipped.
		if (m_background.gameObject.name.CompareTo("UILayerBackground") != 0)
		{
			m_background = null;
		}
		if (m_background != null)
		{
			m_backgroundGroup = m_background.GetComponent<CanvasGroup>();
			m_background.gameObject.SetActive(false);
		}
		Text[] componentsInChildren = GetComponentsInChildren<Text>();
		if (m_popupTitleText == null)
		{
			m_popupTitleText = componentsInChildren[0];
		}
		ResizeByResolution(Screen.width, Screen.height, canvas.scaleFactor);
		Open();
		OnAwake();
	}

	private void Start()
	{
		if (m_backgroundGroup != null)
		{
			m_backgroundGroup.blocksRaycasts = true;
		}
		SetPopupTitleText(m_popupTitleText);
		OnStart();
	}

	public void SetTitleText(string titleText)
	{
		m_popupTitleText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, titleText);
	}

	public void Open()
	{
		// With the None animation m_bOpening never becomes true, so each call to Open adds one to
		// PopupCount.
		if (!m_bOpening)
		{
			BlSingleton<UILayerController>.Instance.PopupCount++;
		}
		switch (OpenAnimationType())
		{
		case AnimationType.None:
			base.gameObject.SetActive(true);
			if (m_background != null)
			{
				m_background.gameObject.SetActive(true);
			}
			if (m_backgroundGroup != null)
			{
				m_backgroundGroup.blocksRaycasts = true;
			}
			OnFinishOpenedAnimation();
			break;
		case AnimationType.Scale:
			// In this case the coroutine activates the background and calls
			// OnFinishOpenedAnimation when it ends, instead of this method.
			StartCoroutine(ScaneSizeScaleAnimation(0.3f, true));
			break;
		}
		if (Application.loadedLevelName.Equals("ScenePlay"))
		{
			TZSceneHelper.Scene().PopupEnabled();
		}
		if (m_background != null)
		{
			BlUnityUIObjectHelper.BlockUserInput(m_background.gameObject, false);
		}
	}

	public void Close()
	{
		// An inactive popup counts as already closed, so PopupCount is not lowered a second time.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		BlSingleton<UILayerController>.Instance.PopupCount--;
		m_bClosing = true;
		m_bOpening = false;
		switch (CloseAnimationType())
		{
		case AnimationType.None:
			base.gameObject.SetActive(false);
			break;
		case AnimationType.Scale:
			StartCoroutine(ScaneSizeScaleAnimation(0.3f, false));
			if (m_background != null)
			{
				m_background.gameObject.SetActive(false);
			}
			break;
		}
		if (Application.loadedLevelName.Equals("ScenePlay"))
		{
			TZSceneHelper.Scene().PopupDisabled();
		}
	}

	/// <summary>
	/// The scale is the original scale times sin(angle) × 1.0641. For an open, the angle runs from
	/// 0° to 110°, and since sin 110° ≈ 0.9397 the scale ends at about 1.000. It peaks at 1.0641
	/// when the angle passes 90°, near rate 0.82. A close runs from 110° down to 0°: it overshoots
	/// near rate 0.18 and ends at 0.
	/// </summary>
	protected IEnumerator ScaneSizeScaleAnimation(float time, bool bUpScale)
	{
		m_bOpening = bUpScale;
		float StartDegree = 0f;
		float EndDegree = 110f;
		Vector3 originScale = m_rectTransform.localScale;
		if (!bUpScale)
		{
			StartDegree = 110f;
			EndDegree = -110f;
		}
		StartDegree *= Mathf.Deg2Rad;
		EndDegree *= Mathf.Deg2Rad;
		float currentTime = 0f;
		while (currentTime <= time)
		{
			currentTime += Time.deltaTime;
			float rate = currentTime / time;
			if (rate >= 1f)
			{
				break;
			}
			float sinValue = Mathf.Sin(rate * EndDegree + StartDegree) * 1.0641f;
			m_rectTransform.localScale = originScale * sinValue;
			yield return null;
		}
		// The loop exits before rate reaches 1, so this line snaps the scale to the exact end
		// value.
		m_rectTransform.localScale = originScale * Mathf.Sin(EndDegree + StartDegree) * 1.0641f;
		if (bUpScale)
		{
			if (m_background != null)
			{
				m_background.gameObject.SetActive(true);
			}
			if (m_backgroundGroup != null)
			{
				m_backgroundGroup.blocksRaycasts = true;
			}
			OnFinishOpenedAnimation();
		}
		else
		{
			OnFinishClosedAnimation();
		}
		yield return null;
	}

	/// <summary>
	/// Makes the popup's height take the same share of the screen height as sizeDelta.y takes of
	/// 960, keeping the sizeDelta aspect. If the result is wider than the screen, the width is
	/// refit to 95% of the screen width times that share. Example: sizeDelta 600×480, scale factor
	/// 1, screen 1080×1920 gives share 0.5, height 960 and width 1200. Since 1200 &gt; 1080, the
	/// width becomes 513 and the height 410.4.
	/// </summary>
	protected void ResizeByResolution(float screenX, float screenY, float scalfactor)
	{
		float num = scalfactor;
		float num2 = m_rectTransform.sizeDelta.y / 960f;
		float num3 = m_rectTransform.sizeDelta.x * num;
		float num4 = m_rectTransform.sizeDelta.y * num;
		Vector2 vector = default(Vector2);
		vector.y = screenY * 1f * num2;
		vector.x = vector.y * num3 / num4;
		if (vector.x > screenX)
		{
			vector.x = screenX * 0.95f * num2;
			vector.y = vector.x * num4 / num3;
		}
		else if (vector.y > screenY)
		{
			vector.y = screenY * 0.95f * num2;
			vector.x = vector.y * num3 / num4;
		}
		// Dividing by the pixel size (sizeDelta × scale factor) turns the target size into a
		// scale; in the example, 513/600 = 410.4/480 = 0.855.
		vector.x /= num3;
		vector.y /= num4;
		m_rectTransform.localScale = vector;
	}
}
