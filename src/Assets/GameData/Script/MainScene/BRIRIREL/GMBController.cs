using UnityEngine;
using System.Collections;

public class GMBController : MonoBehaviour
{
	public enum BRIRIRELButtonOrder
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
	private GMBScript m_BRIRIRELScript						= null;
	private float m_totalButtonLength					= 0;
	private bool m_bButtonInteraction					= true;
	private UIImageList[] m_BRIRIRELButton					= null;
	private BRIRIRELRequireMessage[] m_BRIRIRELMessage			= null;
	private BRIRIRELExtraIcon m_extraIcon					= null;
	private float m_resizedHeight						= 0f;

	private UINotificationTag m_bririrelHeroNoti;
	private UINotificationTag m_bririrelLabNoti;
	private UINotificationTag m_bririrelMineNoti;
	private UINotificationTag m_bririrelTrophyNoti;
	private UINotificationTag m_bririrelItemNoti;

	private float m_updateLatency						= 1f;
	private float m_updateTimer							= 1f;

	private bool m_bBRIRIRELUpdate							= true;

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

	public bool EnableBRIRIRELUpdate
	{
		get { return m_bBRIRIRELUpdate; }
		set { m_bBRIRIRELUpdate = value; }
	}

	void Awake()
	{
		m_mainCanvas = GetComponentInParent<Canvas>();
		m_rectTransform = GetComponent<RectTransform>();
		m_BRIRIRELScript = GetComponentInChildren<GMBScript>();
		m_BRIRIRELButton = GetComponentsInChildren<UIImageList>();
		m_BRIRIRELMessage = GetComponentsInChildren<BRIRIRELRequireMessage>();

		UnActiveMessage();

		BlSingleton<UILayerController>.Instance.BRIRIRELController = this;
		BlSingleton<UILayerController>.Instance.LayerArray = m_BRIRIRELScript.layerObjectArray;
		BlSingleton<UILayerController>.Instance.Background = m_BRIRIRELScript.layerBackground;
		BlSingleton<UILayerController>.Instance.Initialize();

		m_extraIcon = GetComponentInChildren<BRIRIRELExtraIcon>();
		m_extraIcon.eventCallback += ExtraIconAnimationCallback;

		CheckUIUnlock();

		StartCoroutine(ResizeBRIRIREL());

		m_bBRIRIRELUpdate							= true;
	}

	void Update()
	{
		// fire Back Button
		if (Input.GetKeyDown(KeyCode.Escape))
		{	OnBackbuttonClicked();	}

		m_updateTimer += Time.deltaTime;
		if(m_updateTimer > m_updateLatency)
		{
			UpdateNotification();
			m_updateTimer = 0f;
		}
	}

	private IEnumerator ResizeBRIRIREL()
	{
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

		resizeLayer.x = resizeLayer.x / currentWidth;
		resizeLayer.y = resizeLayer.y / currentHeight;

		m_rectTransform.localScale = resizeLayer;
		m_resizedHeight = m_rectTransform.sizeDelta.y - m_rectTransform.sizeDelta.y * resizeLayer.y;
		
		
		m_extraIcon.Initialize(m_resizedHeight);
	}

	public void CheckUIUnlock()
	{
		int lab = 1;
		int maintenance = 2;
		int heroWorldClear = 3;

		if (m_BRIRIRELButton[heroWorldClear].currentImageIndex == 2)
		{	m_BRIRIRELButton[heroWorldClear].SetImage(0, false);	}

		int currentTier = (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier;

		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_lab.BRIRIREL_Lab_Opened(currentTier))
		{
			if (m_BRIRIRELButton[lab].currentImageIndex == 2)
			{	m_BRIRIRELButton[lab].SetImage(0, false);	}
		}
		else
		{	m_BRIRIRELButton[lab].SetImage(2, false);	}

		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_factory.BRIRIREL_Factory_Opened(currentTier))
		{
			if (m_BRIRIRELButton[maintenance].currentImageIndex == 2)
			{	m_BRIRIRELButton[maintenance].SetImage(0, false);	}
		}
		else
		{	m_BRIRIRELButton[maintenance].SetImage(2, false);	}
	}

	private void UnActiveMessage()
	{
		for (int i = 0; i < m_BRIRIRELMessage.Length; ++i)
		{
			m_BRIRIRELMessage[i].gameObject.SetActive(false);
		}
	}

	void OnBackbuttonClicked()
	{
		if (BlSingleton<UILayerController>.Instance.IsLayerOpened == false)
		{
			if (m_extraIcon.IsOpened)
			{	OnExtraClicked();	}
			else
			{
				bool isCreate = false;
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
				UILayerController.BRIRIRELLayer backLayer = BlSingleton<UILayerController>.Instance.CurrentLayer.BRIRIRELType();
				switch (backLayer)
				{
					case UILayerController.BRIRIRELLayer.Heroes:		OnHeroClicked();	break;
					case UILayerController.BRIRIRELLayer.Laboratory:	OnResearchClicked();	break;
					case UILayerController.BRIRIRELLayer.MineFactory:	OnMineClicked();	break;
					case UILayerController.BRIRIRELLayer.Implant:		OnImplantClicked();	break;
					case UILayerController.BRIRIRELLayer.ItemShop:		OnMarketClicked();	break;
					case UILayerController.BRIRIRELLayer.Trophy:		OnExtraClicked();	break;
					case UILayerController.BRIRIRELLayer.Setting:		OnExtraClicked();	break;
				}
			}
		}
	}

	public void OnHeroClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select, 
			BRIRIRELButtonOrder.Heroes) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		if (BlSingleton<UILayerController>.Instance.LayerIndex != 0)
		{
			BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELHero = false;
			SetNotiTagImageDisable(ref m_bririrelHeroNoti);
		}
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.Heroes);
	}

	public void OnResearchClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.Laboratory) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_lab.bririrel_lab_opened == true)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex != 1)
			{
				BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELLab = false;
				SetNotiTagImageDisable(ref m_bririrelLabNoti);
			}
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.Laboratory);
		}
		else
		{
			m_BRIRIRELMessage[0].gameObject.SetActive(true);
			m_BRIRIRELMessage[0].StartAnimation = true;
		}
	}

	public void OnMineClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.MineFactory) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_factory.Is_BRIRIREL_Factory_Open == true)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex != 2)
			{
				BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELMine = false;
				SetNotiTagImageDisable(ref m_bririrelMineNoti);
			}
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.MineFactory);
		}
		else
		{
			m_BRIRIRELMessage[1].gameObject.SetActive(true);
			m_BRIRIRELMessage[1].StartAnimation = true;
		}
	}

	public void OnImplantClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.Implant) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		UIImplantLayer implantLayer = (UIImplantLayer)BlSingleton<UILayerController>.Instance.LayerArray[3];
		if (implantLayer.IsAwakenLayerOpened == false)
		{
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
			if (BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.Implant))
			{	TZAnalyticsManager.LogOpenUIImplant();	}
		}
		else
		{	implantLayer.OnCloseAwakenLayer();	}
	}

	public void OnMarketClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.ItemShop) == false)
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
			BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELItem = false;
			SetNotiTagImageDisable(ref m_bririrelItemNoti);
		}
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.ItemShop);
	}

	public void OnExtraClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.Extra) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}
		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}

		if (m_BRIRIRELButton[(int)BRIRIRELButtonOrder.Extra].currentImageIndex == 0)
		{
			m_extraIcon.OnExtraIconClick();
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{	BlSingleton<UILayerController>.Instance.CurrentLayer.Close();	}
			ChangeExtraButtonImage(1);
		}
		else if (m_BRIRIRELButton[(int)BRIRIRELButtonOrder.Extra].currentImageIndex == 1)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{	BlSingleton<UILayerController>.Instance.CurrentLayer.Close();	}
			else
			{
				ChangeExtraButtonImage(0);
				m_extraIcon.OnExtraIconClick(false);
			}
		}
		else if (m_BRIRIRELButton[(int)BRIRIRELButtonOrder.Extra].currentImageIndex == 2)
		{
			if (BlSingleton<UILayerController>.Instance.LayerIndex >= 0)
			{
				UISettingLayer settingLayer = (UISettingLayer)BlSingleton<UILayerController>.Instance.CurrentLayer;
				settingLayer.OnCloseButtonClickedAtContext();
			}
		}
	}
	public void OnSettingClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.Setting) == false)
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
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.Setting);
	}
	public void OnTrophyClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.Trophy) == false)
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
		BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.BRIRIRELLayer.Trophy);
	}
	public void OnLeaderboardClicked()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(
			TutorialSubStepUserAction.Type.BRIRIREL_Select,
			BRIRIRELButtonOrder.LeaderBoard) == false)
		{
			return;
		}

		if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		{	return;	}

		PlayButtonClickSound();
		if (m_bButtonInteraction == false)
		{	return;	}
		ChangeExtraButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
		BlSingleton<TZGameCenterManager>.Instance.ShowLeaderboard();
	}

	public void ChangeToBRIRIRELOpenImage(UILayerController.BRIRIRELLayer layerType)
	{
		int index = (int)layerType;
		if (index > 4)
		{	return;	}
		m_BRIRIRELButton[index].SetImage(1, false);
	}
	public void ChangeToBRIRIRELButtonImage(UILayerController.BRIRIRELLayer layerType)
	{
		int index = (int)layerType;
		if (index > 4)
		{
			ChangeExtraButtonImage(0);
			return;
		}
		m_BRIRIRELButton[index].SetImage(0, false);
	}

	public void ChangeExtraButtonImage(int imageIndex)
	{
		m_BRIRIRELButton[(int)BRIRIRELButtonOrder.Extra].SetImage(imageIndex, false);
	}

	private void UpdateNotification()
	{
		if (m_bBRIRIRELUpdate == false)	return;

		UpdateNotification_Hero();
		UpdateNotification_Lab();
		UpdateNotification_Mine();
		UpdateNotification_Trophy();
		UpdateNotification_Item();
	}

	private void UpdateNotification_Hero()
	{
		bool notificationEnable = false;
		for (int i = 1; i < 6; ++i)
		{
			if(BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELHero)
			{
				RectTransform targetTM = m_BRIRIRELScript.buttonObjectArray[0];
				SetNotiTagImageToButton(targetTM, ref m_bririrelHeroNoti);
				notificationEnable = true;
				break;
			}
		}

		if (m_bririrelHeroNoti != null && notificationEnable == false)
		{	SetNotiTagImageDisable(ref m_bririrelHeroNoti);	}
	}

	private void UpdateNotification_Lab()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_lab.bririrel_lab_opened == false)
		{	return;	}

		bool notificationEnable = false;
		for (int i = 0; i < 5; ++i)
		{
			if(BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELLab)
			{
				RectTransform targetTM = m_BRIRIRELScript.buttonObjectArray[1];
				SetNotiTagImageToButton(targetTM, ref m_bririrelLabNoti);
				notificationEnable = true;
				break;
			}
		}

		if (m_bririrelLabNoti != null && notificationEnable == false)
		{	SetNotiTagImageDisable(ref m_bririrelLabNoti);	}
	}

	private void UpdateNotification_Mine()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.bririrel_factory.Is_BRIRIREL_Factory_Open == false)
		{	return;	}

		if (BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELMine)
		{
			RectTransform targetTM = m_BRIRIRELScript.buttonObjectArray[2];
			SetNotiTagImageToButton(targetTM, ref m_bririrelMineNoti);
		}
		else if (m_bririrelMineNoti != null && BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELMine == false)
		{	SetNotiTagImageDisable(ref m_bririrelMineNoti);	}
	}

	private void UpdateNotification_Trophy()
	{
		bool enableNotiTrophy = false;
		for(int i = 0, iMax = 15; i < iMax; ++i)
		{
			if(BlSingleton<BRIRIRELDataManager>.Instance.enableUpgradeTrophy[i])
			{
				RectTransform targetTM = null;
				if (m_extraIcon.IsOpened == false)
				{
					targetTM = m_BRIRIRELScript.buttonObjectArray[(int)BRIRIRELButtonOrder.Extra];
					SetNotiTagImageToButton(targetTM, ref m_bririrelTrophyNoti);
				}
				else
				{
					targetTM = m_BRIRIRELScript.buttonObjectArray[(int)BRIRIRELButtonOrder.Trophy];
					SetNotiTagImageToButton(targetTM, ref m_bririrelTrophyNoti, 0.25f, -0.2f);
				}
				enableNotiTrophy = true;
				break;
			}
		}

		if (enableNotiTrophy == false && m_bririrelTrophyNoti != null)
		{	SetNotiTagImageDisable(ref m_bririrelTrophyNoti);	}
	}

	private void UpdateNotification_Item()
	{
		if (BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELItem)
		{
			RectTransform targetTM = m_BRIRIRELScript.buttonObjectArray[(int)BRIRIRELButtonOrder.ItemShop];
			SetNotiTagImageToButton(targetTM, ref m_bririrelItemNoti);
		}
		else if (m_bririrelItemNoti != null && BlSingleton<BRIRIRELDataManager>.Instance.enableNotificationBRIRIRELItem == false)
		{	SetNotiTagImageDisable(ref m_bririrelItemNoti);	}
	}

	private void SetNotiTagImageToButton(RectTransform buttonTM, ref UINotificationTag bririrelNoti, float positionByImageSizeRateX = 0.25f, float positionByImageSizeRateY = 0.3f)
	{
		bool bCreate = false;
		if (bririrelNoti == null)
		{	bCreate = true;	}
		if (bCreate)
		{	bririrelNoti = BlSingleton<UINotificationManager>.Instance.GetNotificationTag();	}
		bririrelNoti.gameObject.SetActive(true);
		
		bririrelNoti.rectTransform.SetParent(buttonTM);
		bririrelNoti.rectTransform.localScale = Vector3.one;
		bririrelNoti.rectTransform.localPosition = new Vector3(buttonTM.sizeDelta.x * positionByImageSizeRateX, buttonTM.sizeDelta.y * positionByImageSizeRateY);

		if (bCreate)
		{	bririrelNoti.PlayAnimation();		}
	}

	private void SetNotiTagImageDisable(ref UINotificationTag bririrelNoti)
	{
		if (bririrelNoti == null)
		{	return;	}

		BlSingleton<UINotificationManager>.Instance.ReturnNotificationTag(bririrelNoti);
		bririrelNoti.PlayDisappearAnimation();
		bririrelNoti = null;
	}

	public void ExtraIconAnimationCallback(BRIRIRELExtraIcon sender, BRIRIRELExtraIcon.AnimationType eventType)
	{
		switch (eventType)
		{
			case BRIRIRELExtraIcon.AnimationType.StartOpenAnimation:
			{
				if (m_bririrelTrophyNoti != null)
				{	SetNotiTagImageToButton(m_BRIRIRELScript.buttonObjectArray[(int)BRIRIRELButtonOrder.Trophy], ref m_bririrelTrophyNoti, 0.25f, -0.2f);	}
				break;
			}
			case BRIRIRELExtraIcon.AnimationType.EndCloseAnimation:
			{
				if (m_bririrelTrophyNoti != null)
				{	SetNotiTagImageToButton(m_BRIRIRELScript.buttonObjectArray[(int)BRIRIRELButtonOrder.Extra], ref m_bririrelTrophyNoti);	}
				break;
			}
		}
	}

	private void PlayButtonClickSound()
	{	
		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");	
	}
}
