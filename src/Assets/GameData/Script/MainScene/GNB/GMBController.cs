/*
 * Runs the main scene's navigation bar. Awake gathers the child button image lists and requirement
 * messages, hands the layer objects to the UILayerController singleton, sets the lock images, and
 * then scales the bar to the screen one frame later. Each button handler passes the same gates in
 * order: the tutorial action check, guide battle tutorial completion, the click sound, and the
 * interaction flag. It then opens a layer through UILayerController and collapses the extra icon
 * panel. Update handles Escape as a back button and, about once a second, moves notification tags
 * between buttons, taking them from and returning them to UINotificationManager.
 */
using UnityEngine;
using System.Collections;

public class GMBController : MonoBehaviour
{
	/// <summary>
	/// Values are used as indices into m_GNBButton and m_GNBScript.buttonObjectArray, so the child
	/// hierarchy order must match this order.
	/// </summary>
	public enum GNBButtonOrder
	{
		Heroes,
		Laboratory,
		MineFactory,
		Implant,
		ItemShop,
		Extra,
		Setting,		// Extra Clicked Button
		Trophy,				// Extra Clicked Button
		LeaderBoard,					// Extra Clicked Button
		Max
	}

	private Canvas m_mainCanvas							= null;
	private RectTransform m_rectTransform				= null;
	private GMBScript m_GNBScript						= null;
	private float m_totalButtonLength					= 0;
	private bool m_bButtonInteraction					= true;
	/// <summary>
	/// Filled by GetComponentsInChildren in hierarchy order. Image index 2 is what CheckUIUnlock
	/// sets for a locked button, and the extra button also uses indices 0 to 2 as states in
	/// OnExtraClicked.
	/// </summary>
	private UIImageList[] m_GNBButton					= null;
	/// <summary>
	/// Entry 0 is shown when the laboratory is closed and entry 1 when the factory is closed.
	/// </summary>
	private GNBRequireMessage[] m_GNBMessage			= null;
	private GNBExtraIcon m_extraIcon					= null;
	private float m_resizedHeight						= 0f;

	/// <summary>
	/// Each tag field is null while its button shows no tag; a non-null value is a tag held from
	/// the notification pool.
	/// </summary>
	private UINotificationTag m_gnbHeroNoti;
	private UINotificationTag m_gnbLabNoti;
	private UINotificationTag m_gnbMineNoti;
	private UINotificationTag m_gnbTrophyNoti;
	private UINotificationTag m_gnbItemNoti;

	private float m_updateLatency						= 1f;
	/// <summary>
	/// Starts equal to m_updateLatency, so the first refresh runs as soon as any frame time
	/// accumulates.
	/// </summary>
	private float m_updateTimer							= 1f;

	private bool m_bGNBUpdate							= true;

	public RectTransform	rectTransform
	{ get { return m_rectTransform; } }

	public bool IsButtonInteract
	{
		get
		{ return m_bButtonInteraction; }
		set
		{ m_bButtonInteraction = value; }
	}

	public float ResizedHeight
	{
		get
		{ return m_resizedHeight; }
	}

	public bool EnableGNBUpdate
	{
		get { return m_bGNBUpdate; }
		set { m_bGNBUpdate = value; }
	}

	void Awake()
	{
		m_mainCanvas = GetComponentInParent<Canvas>();
		m_rectTransform = GetComponent<RectTransform>();
		m_GNBScript = GetComponentInChildren<GMBScript>();
		m_GNBButton = GetComponentsInChildren<UIImageList>();
		m_GNBMessage = GetComponentsInChildren<GNBRequireMessage>();

		// Requirement messages start hidden and are only shown by the lab and mine handlers.
		UnActiveMessage();

		// The layer controller needs its controller, layers and background assigned before
		// Initialize is called.
		BlSingleton<UILayerController>.Instance.GNBController = this;
		BlSingleton<UILayerController>.Instance.LayerArray = m_GNBScript.layerObjectArray;
		BlSingleton<UILayerController>.Instance.Background = m_GNBScript.layerBackground;
		BlSingleton<UILayerController>.Instance.Initialize();

		m_extraIcon = GetComponentInChildren<GNBExtraIcon>();
		// Lets the trophy tag follow the extra panel's open and close animations.
		m_extraIcon.eventCallback += ExtraIconAnimationCallback;

		CheckUIUnlock();

		// ResizeGNB uses m_extraIcon, so it must start after the field is set.
		StartCoroutine(ResizeGNB());

		m_bGNBUpdate							= true;
	}

	void Update()
	{
		// fire Back Button
		if (Input.GetKeyDown(KeyCode.Escape))
		{	OnBackbuttonClicked();	}

		// Once the sum passes one second, the refresh runs and the timer resets to zero,
		// discarding the overshoot. At most one refresh runs per frame.
		m_updateTimer += Time.deltaTime;
		if(m_updateTimer > m_updateLatency)
		{
			UpdateNotification();
			m_updateTimer = 0f;
		}
	}

	/// <summary>
	/// Scales the bar so its width matches the screen while keeping its aspect ratio, and limits
	/// the height to its current pixel height. Example with scaleFactor 1 and sizeDelta 1000x200:
	/// on an 800-wide screen, x=800 and y=160, so the scale is 0.8 and m_resizedHeight is
	/// 200-160=40. On a 1500-wide screen, y=300 is over 200, so it is clamped to 200, x becomes
	/// 1000, the scale is 1, and m_resizedHeight is 0.
	/// </summary>
	private IEnumerator ResizeGNB()
	{
		// Waits one frame before reading the canvas scale and rect sizes.
		yield return null;

		float screenX = Screen.width;
		float screenY = m_rectTransform.sizeDelta.y * m_mainCanvas.scaleFactor;
		float currentWidth = m_rectTransform.sizeDelta.x * m_mainCanvas.scaleFactor;
		float currentHeight = m_rectTransform.sizeDelta.y * m_mainCanvas.scaleFactor;

		Vector2 resizeLayer;
		resizeLayer.x = screenX * 1f;
		resizeLayer.y = resizeLayer.x * currentHeight / currentWidth;

		if (resizeLayer.x > screenX)
		{
			resizeLayer.x = screenX * 0.98f;
			resizeLayer.y = resizeLayer.x * currentHeight / currentWidth;
		}
		else if (resizeLayer.y > screenY)
		{
			resizeLayer.y = screenY * 1f;
			resizeLayer.x = resizeLayer.y * currentWidth / currentHeight;
		}

		// Turns the target pixel size into a scale factor relative to the current size.
		resizeLayer.x = resizeLayer.x / currentWidth;
		resizeLayer.y = resizeLayer.y / currentHeight;

		m_rectTransform.localScale = resizeLayer;
		// The height, in rect units, that the bar lost by scaling. The extra icon positions itself
		// with it.
		m_resizedHeight = m_rectTransform.sizeDelta.y - m_rectTransform.sizeDelta.y * resizeLayer.y;
		
		
		m_extraIcon.Initialize(m_resizedHeight);
	}

	/// <summary>
	/// Updates the lock image on the buttons at indices 1, 2 and 3. An unlocked button only leaves
	/// image 2, so an open-state image 1 is kept. A locked lab or factory is forced to image 2.
	/// </summary>
	public void CheckUIUnlock()
	{
		int lab = 1;
		int maintenance = 2;
		int heroWorldClear = 3;

		// The button at this index is always cleared of image 2 when it shows it.
		if (m_GNBButton[heroWorldClear].currentImageIndex == 2)
		{	m_GNBButton[heroWorldClear].SetImage(0, false);	}

		int currentTier = (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier;

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_Opened(currentTier))
		{
			if (m_GNBButton[lab].currentImageIndex == 2)
			{	m_GNBButton[lab].SetImage(0, false);	}
		}
		else
		{	m_GNBButton[lab].SetImage(2, false);	}

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.GNB_Factory_Opened(currentTier))
		{
			if (m_GNBButton[maintenance].currentImageIndex == 2)
			{	m_GNBButton[maintenance].SetImage(0, false);	}
		}
		else
		{	m_GNBButton[maintenance].SetImage(2, false);	}
	}

	private void UnActiveMessage()
	{
		for (int i = 0; i < m_GNBMessage.Length; ++i)
		{
			m_GNBMessage[i].gameObject.SetActive(false);
		}
	}

	void OnBackbuttonClicked()
	{
		// With no layer open, Escape first collapses an open extra panel. Otherwise it asks to
		// quit.
		if (BlSingleton<UILayerController>.Instance.IsLayerOpened == false)
		{
			if (m_extraIcon.IsOpened)
			{	OnExtraClicked();	}
			else
			{
				bool isCreate = false;
				// Skips creating a second confirm popup while one is already visible.
				if (UIPopupManager.twoButtonPopup == null)
				{	isCreate = true;	}
				else if (UIPopupManager.twoButtonPopup.gameObject.activeSelf == false)
				{	isCreate = true;	}

				if (isCreate)
				{
					UIPopupManager.CreateTwoButtonPopup(
						BlSingleton<StringDataTable>.Instance.Get("bat016"), BlSingleton<StringDataTable>.Instance.Get("bat015"),
						BlSingleton<StringDataTable>.Instance.Get("itm020"), BlSingleton<StringDataTable>.Instance.Get("itm019"),
						null, () =>
						{
							Application.Quit();
						}
					);
				}
			}
		}
		else
		{
			if (BlSingleton<UILayerController>.Instance.CurrentLayer != null)
			{
				// Re-invokes the handler of the current layer's button, so back goes through the
				// same gates as a tap. Trophy and Setting are routed to the extra button. Layer
				// types not listed here do nothing.
				UILayerController.GNBLayer backLayer = BlSingleton<UILayerController>.Instance.CurrentLayer.GNBType();
				switch (backLayer)
				{
					case UILayerController.GNBLayer.Heroes:		OnHeroClicked();	break;
					case UILayerController.GNBLayer.Laboratory:	OnResearchClicked();	break;
					case UILayerController.GNBLayer.MineFactory:	OnMineClicked();	break;
					case UILayerController.GNBLayer.Implant:		OnImplantClicked();	break;
					case UILayerController.GNBLayer.ItemShop:		OnMarketClicked();	break;
					case UILayerController.GNBLayer.Trophy:		OnExtraClicked();	break;
					case UILayerController.GNBLayer.Setting:		OnExtraClicked();	break;
				}
			}
		}
	}

	/// <summary>
	/// Gate order is shared by every button handler: a failed tutorial check or an unfinished guide
	/// battle returns silently. The click sound plays before the interaction check, so a disabled
	/// bar still clicks.
	/// </summary>
	public void OnHeroClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select, 
			GNBButtonOrder.Heroes) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		// The hero notification is cleared only when the hero layer is not already current; this
		// relies on LayerIndex values matching GNBLayer order.
		if (BlSingleton<UILayerController>.Instance.LayerIndex != 0)
		{
			BlSingleton<GNBDataManager>.Instance.enableNotificationGNBHero = false;
			SetNotiTagImageDisable(ref m_gnbHeroNoti);
		}
		// Opening any main layer resets the extra button image and collapses its panel.
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.Heroes);
	}

	public void OnResearchClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.Laboratory) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		// This reads the stored lab flag, not the tier-based check used by CheckUIUnlock.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened == true)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex != 1)
			{
				BlSingleton<GNBDataManager>.Instance.enableNotificationGNBLab = false;
				SetNotiTagImageDisable(ref m_gnbLabNoti);
			}
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.Laboratory);
		}
		else
		{
			// A closed lab shows its requirement message instead of opening a layer.
			m_GNBMessage[0].gameObject.SetActive(true);
			m_GNBMessage[0].StartAnimation = true;
		}
	}

	public void OnMineClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.MineFactory) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == true)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex != 2)
			{
				BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine = false;
				SetNotiTagImageDisable(ref m_gnbMineNoti);
			}
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.MineFactory);
		}
		else
		{
			// A closed factory shows its requirement message instead of opening a layer.
			m_GNBMessage[1].gameObject.SetActive(true);
			m_GNBMessage[1].StartAnimation = true;
		}
	}

	public void OnImplantClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.Implant) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		// The Implant layer must be a UIImplantLayer for this cast to succeed.
		UIImplantLayer implantLayer = (UIImplantLayer)BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Implant);
		// While the awaken sub-layer is open, a tap closes only that sub-layer and leaves the
		// Implant layer open.
		if (implantLayer.IsAwakenLayerOpened == false)
		{
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			// Analytics are logged only when OpenLayer reports success.
			if (BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.Implant))
			{	TZAnalyticsManager.LogOpenUIImplant();	}
		}
		else
		{	implantLayer.OnCloseAwakenLayer();	}
	}

	public void OnMarketClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.ItemShop) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		if (BlSingleton<UILayerController>.Instance.LayerIndex != 4)
		{
			BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem = false;
			SetNotiTagImageDisable(ref m_gnbItemNoti);
		}
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.ItemShop);
	}

	public void OnExtraClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.Extra) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}
		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		// The extra button image works as a state. At 0 the tap opens the panel and closes any
		// layer. At 1 it closes the current layer or, with none open, collapses the panel. At 2 it
		// closes the settings layer. A negative LayerIndex is treated as no layer open.
		if (m_GNBButton[(int)GNBButtonOrder.Extra].currentImageIndex == 0)
		{
			m_extraIcon.OnExtraIconClick();
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{	BlSingleton<UILayerController>.Instance.CurrentLayer.Close();	}
			ChangeExtraButtonImage(1);
		}
		else if (m_GNBButton[(int)GNBButtonOrder.Extra].currentImageIndex == 1)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{	BlSingleton<UILayerController>.Instance.CurrentLayer.Close();	}
			else
			{
				ChangeExtraButtonImage(0);
				m_extraIcon.OnExtraIconClick(false);
			}
		}
		else if (m_GNBButton[(int)GNBButtonOrder.Extra].currentImageIndex == 2)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{
				// The cast assumes image 2 is only set while the settings layer is current.
				UISettingLayer settingLayer = (UISettingLayer)BlSingleton<UILayerController>.Instance.CurrentLayer;
				settingLayer.OnCloseButtonClickedAtContext();
			}
		}
	}
	public void OnSettingClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.Setting) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		// Setting and Trophy keep the extra button in its open image (1) while their layer is
		// shown.
		ChangeExtraButtonImage(1);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.Setting);
	}
	public void OnTrophyClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.Trophy) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		ChangeExtraButtonImage(1);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.Trophy);
	}
	public void OnLeaderboardClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.GNB_Select,
			GNBButtonOrder.LeaderBoard) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		// The leaderboard opens no layer, so the extra button returns to image 0.
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<TZGameCenterManager>.Instance.ShowLeaderboard();
	}

	/// <summary>
	/// Only layers with a value of 4 or less (up to ItemShop) have their own button. Higher values
	/// are ignored.
	/// </summary>
	public void ChangeToGNBOpenImage(UILayerController.GNBLayer layerType)
	{
		int index = (int)layerType;
		if (index > 4)
		{	return;	}
		m_GNBButton[index].SetImage(1, false);
	}
	public void ChangeToGNBButtonImage(UILayerController.GNBLayer layerType)
	{
		int index = (int)layerType;
		// Layers past index 4 are reached through the extra button, so that button is reset
		// instead.
		if (index > 4)
		{
			ChangeExtraButtonImage(0);
			return;
		}
		m_GNBButton[index].SetImage(0, false);
	}

	public void ChangeExtraButtonImage(int imageIndex)
	{
		m_GNBButton[(int)GNBButtonOrder.Extra].SetImage(imageIndex, false);
	}

	private void UpdateNotification()
	{
		// Clearing EnableGNBUpdate freezes every tag where it is until updates are enabled again.
		if (m_bGNBUpdate == false)	return;

		UpdateNotification_Hero();
		UpdateNotification_Lab();
		UpdateNotification_Mine();
		UpdateNotification_Trophy();
		UpdateNotification_Item();
	}

	private void UpdateNotification_Hero()
	{
		bool notificationEnable = false;
		// Shows the tag on button 0 while the hero flag is set and returns it to the pool when the
		// flag is cleared.
		for (int i = 1; i < 6; ++i)
		{
			if(BlSingleton<GNBDataManager>.Instance.enableNotificationGNBHero)
			{
				RectTransform targetTM = m_GNBScript.buttonObjectArray[0];
				SetNotiTagImageToButton(targetTM, ref m_gnbHeroNoti);
				notificationEnable = true;
				break;
			}
		}

		if (m_gnbHeroNoti != null && notificationEnable == false)
		{	SetNotiTagImageDisable(ref m_gnbHeroNoti);	}
	}

	private void UpdateNotification_Lab()
	{
		// While the lab is closed, the whole refresh is skipped, so an existing tag is left as it
		// is.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened == false)
		{	return;	}

		bool notificationEnable = false;
		for (int i = 0; i < 5; ++i)
		{
			if(BlSingleton<GNBDataManager>.Instance.enableNotificationGNBLab)
			{
				RectTransform targetTM = m_GNBScript.buttonObjectArray[1];
				SetNotiTagImageToButton(targetTM, ref m_gnbLabNoti);
				notificationEnable = true;
				break;
			}
		}

		if (m_gnbLabNoti != null && notificationEnable == false)
		{	SetNotiTagImageDisable(ref m_gnbLabNoti);	}
	}

	private void UpdateNotification_Mine()
	{
		// While the factory is closed, the refresh is skipped and any tag stays as it is.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false)
		{	return;	}

		if (BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine)
		{
			RectTransform targetTM = m_GNBScript.buttonObjectArray[2];
			SetNotiTagImageToButton(targetTM, ref m_gnbMineNoti);
		}
		else if (m_gnbMineNoti != null && BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine == false)
		{	SetNotiTagImageDisable(ref m_gnbMineNoti);	}
	}

	private void UpdateNotification_Trophy()
	{
		bool enableNotiTrophy = false;
		// Scans the first 15 trophy upgrade flags. The first true flag shows one shared tag, so
		// any number of upgrades shows a single tag.
		for(int i = 0, iMax = 15; i < iMax; ++i)
		{
			if(BlSingleton<GNBDataManager>.Instance.enableUpgradeTrophy[i])
			{
				RectTransform targetTM = null;
				// With the panel collapsed, the tag sits on the extra button. Once the panel is
				// open it moves to the trophy button, lower down.
				if (m_extraIcon.IsOpened == false)
				{
					targetTM = m_GNBScript.buttonObjectArray[(int)GNBButtonOrder.Extra];
					SetNotiTagImageToButton(targetTM, ref m_gnbTrophyNoti);
				}
				else
				{
					targetTM = m_GNBScript.buttonObjectArray[(int)GNBButtonOrder.Trophy];
					SetNotiTagImageToButton(targetTM, ref m_gnbTrophyNoti, 0.25f, -0.2f);
				}
				enableNotiTrophy = true;
				break;
			}
		}

		if (enableNotiTrophy == false && m_gnbTrophyNoti != null)
		{	SetNotiTagImageDisable(ref m_gnbTrophyNoti);	}
	}

	private void UpdateNotification_Item()
	{
		if (BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem)
		{
			RectTransform targetTM = m_GNBScript.buttonObjectArray[(int)GNBButtonOrder.ItemShop];
			SetNotiTagImageToButton(targetTM, ref m_gnbItemNoti);
		}
		else if (m_gnbItemNoti != null && BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem == false)
		{	SetNotiTagImageDisable(ref m_gnbItemNoti);	}
	}

	/// <summary>
	/// Takes a tag from the pool only when none is held, then re-parents it on every call so it can
	/// move between buttons. The offset is a fraction of the button size: a 100x80 button with the
	/// defaults gives (25, 24). The appear animation plays only for a new tag, so the once-a-second
	/// refresh does not replay it.
	/// </summary>
	private void SetNotiTagImageToButton(RectTransform buttonTM, ref UINotificationTag gnbNoti, float positionByImageSizeRateX = 0.25f, float positionByImageSizeRateY = 0.3f)
	{
		bool bCreate = false;
		if (gnbNoti == null)
		{	bCreate = true;	}
		if (bCreate)
		{	gnbNoti = BlSingleton<UINotificationManager>.Instance.GetNotificationTag();	}
		gnbNoti.gameObject.SetActive(true);
		
		gnbNoti.rectTransform.SetParent(buttonTM);
		gnbNoti.rectTransform.localScale = Vector3.one;
		gnbNoti.rectTransform.localPosition = new Vector3(buttonTM.sizeDelta.x * positionByImageSizeRateX, buttonTM.sizeDelta.y * positionByImageSizeRateY);

		if (bCreate)
		{	gnbNoti.PlayAnimation();		}
	}

	private void SetNotiTagImageDisable(ref UINotificationTag gnbNoti)
	{
		if (gnbNoti == null)
		{	return;	}

		// The tag goes back to the pool, and the reference is nulled through ref so the field
		// itself is cleared and the next show takes a fresh tag.
		BlSingleton<UINotificationManager>.Instance.ReturnNotificationTag(gnbNoti);
		gnbNoti.PlayDisappearAnimation();
		gnbNoti = null;
	}

	public void ExtraIconAnimationCallback(GNBExtraIcon sender, GNBExtraIcon.AnimationType eventType)
	{
		switch (eventType)
		{
			// Moves an existing trophy tag as soon as the panel starts opening, using the same
			// offset as UpdateNotification_Trophy so the next refresh does not make it jump.
			case GNBExtraIcon.AnimationType.StartOpenAnimation:
			{
				if (m_gnbTrophyNoti != null)
				{	SetNotiTagImageToButton(m_GNBScript.buttonObjectArray[(int)GNBButtonOrder.Trophy], ref m_gnbTrophyNoti, 0.25f, -0.2f);	}
				break;
			}
			case GNBExtraIcon.AnimationType.EndCloseAnimation:
			{
				// The tag moves back to the extra button only after the close animation ends.
				if (m_gnbTrophyNoti != null)
				{	SetNotiTagImageToButton(m_GNBScript.buttonObjectArray[(int)GNBButtonOrder.Extra], ref m_gnbTrophyNoti);	}
				break;
			}
		}
	}

	private void PlayButtonClickSound()
	{	
		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");	
	}
}
