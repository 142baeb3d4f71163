/*
 * Drives the loading scene's startup as a chain of coroutines. Start sets up the device and
 * fetches server info. InitGame then runs plugin setup, data table loading, memory pool warm-up,
 * optional login and the last data steps one after another, and finally switches scenes. Each
 * InitGameData step starts a stage of the shared TZLoadingManager, does its own work, and ends by
 * waiting on that same stage. When displayText is assigned, it shows which step is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLoadingManager : MonoBehaviour
{
	/// <summary>
	/// Resource holders set in the Inspector and read in InitGameData2; tutorialInfo also supplies
	/// the font shared with BlFPSController.
	/// </summary>
	public SceneLoadingManagerResourcesForTutorial tutorialInfo;
	public SceneLoadingManagerMemoryInfoDynamicCoin dynamicCoinInfoMemoryInfo;
	public SceneLoadingManagerMemoryInfoTapEffect tapEffectMemoryInfo;
	public SceneLoadingManagerMemoryInfoZombie zombieMemoryInfo;
	public SceneLoadingManagerResourceForBossWarningManager bossWarningInfo;

	/// <summary>
	/// Shared across the four InitGameData steps: Initialize runs before ProcessStep1, and each
	/// ProcessStepN is paired with WaitProcessStepN inside the same step.
	/// </summary>
	TZLoadingManager loadingManager = new TZLoadingManager ();

	public Text displayText;

	public GameObject loadingImageObject;

	void DebugText(string text)
	{
		// With no Text assigned, progress messages are dropped.
		if(displayText != null){
			displayText.text = text;
		}
	}

	void Awake()
	{
		// Awake runs before Start, so analytics is initialized before any other startup work.
		BlSingleton<TZAnalyticsMAT>.Instance.Initialize ();
	}

	IEnumerator Start()
	{
		Debug.Log ("############## MK: RELEASE MODE ################");
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		BlDeviceInfo.Initialize ();

		// Start waits here for the server fetch, because InitGameData1 reads
		// ServerInfo.Instance.PatchNumber.
		yield return StartCoroutine (ServerInfo.Instance.InitFromServer ());

		// Not yielded, so Start ends while InitGame keeps running on this component.
		StartCoroutine (InitGame ());
	}

	/// <summary>
	/// Every step is yielded on, so none begins before the previous one ends; LoginStep runs before
	/// InitGameData4, which checks IsLoggedIn to decide whether to load friend info.
	/// </summary>
	IEnumerator InitGame()
	{
		DebugText ("InitExternalPlugin1");
		yield return StartCoroutine (InitExternalPlugin1 ());
		DebugText ("InitGameData1");
		yield return StartCoroutine (InitGameData1 ());
		DebugText ("InitExternalPlugin2");
		yield return StartCoroutine (InitExternalPlugin2 ());
		DebugText ("InitGameData2");
		yield return StartCoroutine (InitGameData2 ());

		DebugText ("LoginStep");
		yield return StartCoroutine (LoginStep ());

		DebugText ("InitGameData3");
		yield return StartCoroutine (InitGameData3 ());
		DebugText ("InitGameData4");
		yield return StartCoroutine (InitGameData4 ());
		DebugText ("LoadScene");
		yield return StartCoroutine (LoadScene ());
	}

	// 아무 것도 희망돼 있지 않는 상태의 플러그인들
	IEnumerator InitExternalPlugin1()
	{
		BlSingleton<TZFacebookManager>.Instance.Initialize ();
		yield return null;

		yield return null;
		BlSingleton<TZSynchronizeManager>.Instance.Initialize ();
		yield return null;

		BlSingleton<TZGameCenterManager>.Instance.Initialize ();
		yield return null;

		BlSingleton<TZNotification_Manager>.Instance.Initialize ();
		yield return null;
	}

	// 위의 플러그인 까지 설정해 놓은 상태의 플러그인들
	IEnumerator InitExternalPlugin2()
	{
		BlSingleton<TZAdvertiseManager>.Instance.InitializeVideoPriority ();
		yield return null;

		BlSingleton<TZAdvertiseManager>.Instance.Initialize ();
		yield return null;

		BlSingleton<AntiCheatManager>.Instance.Initialize ();
		yield return null;
		yield return StartCoroutine(BlSingleton<AntiCheatManager>.Instance.WarningPopupCheckCoroutine ());
	}

	IEnumerator InitGameData1()
	{
		loadingManager.Initialize ();
		yield return null;
		
		loadingManager.ProcessStep1 ();
		yield return null;

		// The patch table must finish loading before its records are used to build per-bundle
		// versions.
		yield return StartCoroutine ( BlSingleton<PatchTableDataTable>.Instance.Init(ServerInfo.Instance.PatchNumber) );
		AssetBundleHelper.Instance.MakeIndividualAssetBundleVersions ( BlSingleton<PatchTableDataTable>.Instance.GetRecordList() );


		// Tables load one at a time in this order, and each Init receives -777 rather than the
		// patch number.
		DataTableBaseInterface[] dataBaseArray = 
			new DataTableBaseInterface[]{
			BlSingleton<SystemDataTable>.Instance,
			BlSingleton<LanguageFontSizeDataTable>.Instance,
			BlSingleton<AdvertisementDataTable>.Instance,
			BlSingleton<PriceDataTable>.Instance,
			BlSingleton<DroneDataTable>.Instance,
			BlSingleton<NotificationDataTable>.Instance,
			BlSingleton<ExpMarkDataTable>.Instance,
			BlSingleton<StringDataTable>.Instance,
			BlSingleton<GNBDataTableTrophy>.Instance,
			BlSingleton<GNBDataTableImplant>.Instance,
			BlSingleton<GNBDataTableItemEnzymePack>.Instance,
			BlSingleton<GNBDataTableItemGoldPack>.Instance,
			BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance,
			BlSingleton<GNBDataTableLab>.Instance,
			BlSingleton<GNBDataTableFactoryGold>.Instance,
			BlSingleton<ZombieDataTableGraphic>.Instance,
			BlSingleton<ZombieDataTablePatternNormal>.Instance,
			BlSingleton<ZombieDataTablePatternBoss>.Instance,
			BlSingleton<ZombieDataTableStage>.Instance,
			BlSingleton<HeroDataTableDefinition>.Instance,
			BlSingleton<HeroDataTableImplantChip>.Instance,
			BlSingleton<HeroDataTableImplantRequiredChip>.Instance,
			BlSingleton<HeroDataTableCharacters>.Instance,
			BlSingleton<HeroDataTableSkill>.Instance,
			BlSingleton<StageDataTable>.Instance,
			BlSingleton<GuideDataTable>.Instance,
			BlSingleton<GiftboxDataTable>.Instance,
			BlSingleton<ItemPriceTable>.Instance,
			};

		int count = dataBaseArray.Length;
		for(int i = 0; i < count; ++i){
			if(displayText != null){
				// Shows the table's ToString and seconds since startup rounded to two decimals,
				// e.g. 12.3456 gives Round(1234.56) = 1235, then 1235 / 100 = 12.35.
				displayText.text = dataBaseArray[i].ToString () + "\n" + Mathf.Round ( Time.realtimeSinceStartup * 100.0f ) / 100.0f;
			}
			yield return StartCoroutine ( dataBaseArray[i].Init (-777) );
		}

		if(displayText != null){
			displayText.text = "WaitProcessStep1";
		}
		yield return StartCoroutine (loadingManager.WaitProcessStep1 ());
	}

	IEnumerator InitGameData2()
	{
		loadingManager.ProcessStep2 ();
		yield return null;

		BlSingleton<TutorialManager>.Instance.Initialize (tutorialInfo);

		BlFPSController.sharedFont = tutorialInfo.fontForTutorial;
		yield return null;

		BlSingleton<TapEffectManager>.Instance.Initialize (tapEffectMemoryInfo.prefab);
		// Stored as a float in the system table and truncated to int; each IncreaseMemory call
		// below grows a pool by this many clones.
		int memoryPoolCreatingPerFrame = (int)BlSingleton<SystemDataTable>.Instance.Get (SystemDataTableRecord.Type.SceneLoadingMemoryPoolCreatingPerFrame).value;
		// No yield inside the loop, so the pool reaches at least 50 clones within one frame; e.g.
		// 8 per call from 0 clones takes seven calls and ends at 56.
		while(BlSingleton<TapEffectManager>.Instance.CloneCount() < 50){
			BlSingleton<TapEffectManager>.Instance.IncreaseMemory (memoryPoolCreatingPerFrame);
		}

		if(displayText != null){
			displayText.text = "Initialize Resource Load";
		}
		yield return null;

		if(displayText != null){
			displayText.text = "IncreaseMemory Instantiate";
		}

		// The zombie pool's Initialize is a coroutine and finishes before the pool is grown to 50.
		yield return StartCoroutine (BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Initialize(zombieMemoryInfo.basePrefab, zombieMemoryInfo.dustPrefab));
		while(BlSingleton<ZombieMemoryPoolManagerNew>.Instance.CloneCount () < 50){
			BlSingleton<ZombieMemoryPoolManagerNew>.Instance.IncreaseMemory (memoryPoolCreatingPerFrame);
		}
		yield return null;

		BlSingleton<DynamicCoinMemoryPoolManager>.Instance.Initialize (dynamicCoinInfoMemoryInfo.dynamicCoinPrefab, dynamicCoinInfoMemoryInfo.spriteArray);
		yield return null;

		WeaponNewController.InitializeMemoryPool ();
		yield return null;

		BlSingleton<BossWarningAnimationManager>.Instance.Initialize (bossWarningInfo.bossWarningAnimationPrefab);
		yield return null;

		BlSingleton<UINotificationManager>.Instance.Initialize ();
		yield return null;

		// Uses the stage tier from GameSaveDataManager, cast to int, to choose which zombie
		// prefabs to prepare.
		BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabPrepareForStage ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
		yield return null;

		if(displayText != null){
			displayText.text = "WaitProcessStep2";
		}
		yield return StartCoroutine (loadingManager.WaitProcessStep2 ());
	}

	IEnumerator InitGameData3()
	{
		loadingManager.ProcessStep3 ();
		yield return null;

		BlSingleton<GNBDataManager>.Instance.Initialize ();
		yield return null;

		ChristmasEventManager eventManager = new ChristmasEventManager ();
		eventManager.CheckEventAvailable ();
		yield return null;

		// The abuse check completes before ApplicationStatusController is initialized;
		// InitGameData4 later uses that controller's socialController.
		yield return StartCoroutine (BlSingleton<GameSaveDataManager>.Instance.CheckAbuse_Coroutine ());
		BlSingleton<ApplicationStatusController>.Instance.Initialize ();

		yield return StartCoroutine (loadingManager.WaitProcessStep3 ());
	}

	IEnumerator InitGameData4()
	{
		loadingManager.ProcessStep4 ();
		yield return null;

		// Friend info is loaded only for a logged-in user; otherwise the step goes straight to the
		// notice popup.
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn ()) {
			yield return StartCoroutine (BlSingleton<ApplicationStatusController>.Instance.socialController.LoadFriendInfo_Coroutine (false, null));
		}

		TZNoticePopupManager noticePopupManager = new TZNoticePopupManager ();
		yield return StartCoroutine (noticePopupManager.ShowPopup ());

		yield return StartCoroutine (loadingManager.WaitProcessStep4 ());
	}

	IEnumerator LoginStep()
	{
		// Does nothing when already logged in or when no network is connected.
		if(!BlSingleton<TZFacebookManager>.Instance.IsLoggedIn() && BlNetworkState.IsNetworkConnected())
		{
			// The loading image is hidden during login and shown again afterward, even when this
			// object has no TZLoginProcess component.
			loadingImageObject.SetActive (false);
			yield return null;

			TZLoginProcess loginProcess = GetComponent<TZLoginProcess> ();

			if(loginProcess != null){
				yield return StartCoroutine(loginProcess.LoginProcess ());
			}

			loadingImageObject.SetActive (true);
			yield return null;
		}
	}

	IEnumerator LoadScene()
	{
		// If the intro has been watched, ScenePlay loads asynchronously; otherwise SceneAwaken
		// loads synchronously.
		if(BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch)
		{
			AsyncOperation async = Application.LoadLevelAsync("ScenePlay");
			yield return async;
		}
		else
		{
			Application.LoadLevel("SceneAwaken");
		}
	}
}
