/*
 * Runs the battle scene. Awake reads drone timing from the system table, wires up the child
 * managers and a background instance, and collects the UI rects that block touch input; Start
 * turns on scene-wide systems and calls Prepare to begin a wave. Each frame Update advances the
 * wave timer and hides a finished boss warning. When the zombie manager reports the wave cleared,
 * Update either advances at once or goes through the background's new-level animation first.
 * PrepareNextWave moves the saved tier and wave according to the boss state, optionally releases
 * pooled objects, re-prepares and sets stopUpdate so the next Update is skipped. Popup, ad-reward
 * and item events are routed to the drone, coin, zombie and hero managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenePlayManager : MonoBehaviour
{
  public GameObject backgroundManagerPrefab;
  public EffectCapsuleManager effectCapsuleManager;
  public SkillIconManager skillIconManager;

  /// <summary>
  /// Defaults that apply only until Awake overwrites both values from the system data table.
  /// </summary>
  public int droneInterval = 180;
  public int droneProbability = 50;

  private HeroManager heroManager;
  private GameObject bossWarningAnimation;

  /// <summary>
  /// When set, the next Update clears it and returns at once, skipping one frame of timing,
  /// boss-warning and wave-clear work.
  /// </summary>
  [HideInInspector] public bool stopUpdate;

  /// <summary>
  /// Seconds summed from Time.deltaTime since the last Prepare; the retry path compares it with 3
  /// seconds.
  /// </summary>
  double currentWavePlayTime;

  [SerializeField] RectTransform[] upgradeHeroTags;
  /// <summary>
  /// Rects that block battle touch input while active; filled in Awake and changed later through
  /// the Add and Remove methods.
  /// </summary>
  List<RectTransform> battleUnityUIRectTransformList = new List<RectTransform>();
  ZombieHealthBarController zombieHealthBarController;
  TZNoticePopupManager noticePopupManager = new TZNoticePopupManager();
  public DynamicMessageManager dynamicMessageManager;

  public BackgroundManager backgroundManager {
    get;
    private set;
  }

  public DynamicCoinManager coinManager {
    get;
    private set;
  }

  public ZombieManager zombieManager {
    get;
    private set;
  }

  public BlFPSController fpsController {
    get;
    private set;
  }

  void Awake()
  {
    droneInterval = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceIntervalTime).value;
    // The table value is scaled by 100 and truncated, so a value of 0.5 gives 50 and 0.257 gives
    // 25.
    droneProbability = (int)(BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceProbability).value * 100.0);

    BlSystemInfo.ScreenSleepTime(true, 15);

    // The shared object pool is cleared before any of the managers below are set up.
    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Clear(false);

    this.IntializeObject();

    this.skillIconManager = GetComponentInChildren<SkillIconManager>();
		BlSingleton<BackgroundMemoryPoolManager>.Instance.CallAwake();

    // The background manager comes from a prefab instance rather than a child, so it is created
    // here at the origin.
    this.backgroundManager = ((GameObject)Instantiate(backgroundManagerPrefab, Vector3.zero, Quaternion.identity))
      .GetComponent<BackgroundManager>();

    this.heroManager = this.GetComponentInChildren<HeroManager>();

    this.coinManager = GetComponentInChildren<DynamicCoinManager>();

    // A new component is added and assigned over any value set in the inspector, then published as
    // the current active capsule manager below.
    this.effectCapsuleManager = gameObject.AddComponent<EffectCapsuleManager>();

    this.zombieManager = this.GetComponentInChildren<ZombieManager>();
    // The zombie manager needs the hero reference, so heroManager has to be found before this
    // assignment.
    this.zombieManager.heroManager = this.heroManager;

    EffectCapsuleManager.CurrentActiveEffectCapsuleManager = effectCapsuleManager;
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.WakeUp();
    BlSingleton<TutorialExtensionGuideBattle>.Instance.WakeUp();
    BlSingleton<TutorialExtensionGuideEtc>.Instance.WakeUp();

    // Finds objects by name with GameObject.Find, so the Canvas and ZombieWaveInfo objects must
    // already be in the scene and active.
    this.BattleUnityUIRectTransformList_Initialize();

    // Turns on the update flag that Update checks before it looks for a cleared wave.
    BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
  }

  void Start()
  {
    BlSingleton<ApplicationStatusController>.Instance.socialController.RefreshSocialButton();
    // Re-enabled here because AwakenWillBeOccured disables the board.
    BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.enabled = true;

    BlSingleton<ItemManager>.Instance.ActivateItemIconFromSaveData();

    BlSoundManager.Instance.Stop("intro_cut(-4d).wav");

    // The drone manager object is activated again because ReleaseMemoryForSceneReLoad deactivates
    // it before a scene change.
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.gameObject.SetActive(true);

    this.Prepare();
  }



  /// <summary>
  /// Start-of-wave setup shared by Start and PrepareNextWave; re-enabling zombie spawn here undoes
  /// the disable done by the kill-all item.
  /// </summary>
  private void Prepare()
  {
    this.PlayBGM();

    this.stopUpdate = false;

    this.backgroundManager.LoadBackgroundRandomly();

    this.zombieManager.EnableZombieSpawn(true);
    this.ZombieManager_Get().Prepare();
    this.CurrentStagePlayTime_Reset();
  }

  void Update()
  {
    if (this.stopUpdate)
    {
      this.stopUpdate = false;
      return;
    }

    this.CurrentStagePlayTime_Update();

    // The warning is released once its animator reports a positive clip length and playback has
    // reached it; a zero length never counts as finished.
    if (bossWarningAnimation != null)
    {
      Animator animator = bossWarningAnimation.GetComponent<Animator>();
      if (animator.CurrentAnimationLength() > 0.0f && animator.CurrentPlaybackTime() >= animator.CurrentAnimationLength())
      {
        this.ReleaseBossWarningAnimation();
      }
    }

    // Wave-clear handling runs only while the object manager exists and updates are valid;
    // PopupEnabled turns updates off while a UI layer is open.
    if (BlMonoBehaviourObjectManager.Valid() && BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid())
    {
      if (this.ZombieManager_Get().Cleared())
      {
        if (this.ZombieManager_Get().waveManager.bossWave)
        {
          BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register(TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage);
        }

        // Without a new-level animation the next wave is prepared at once; in the normal state the
        // animation is started for the next tier; once it reaches the open state the wave is
        // prepared. Any other state waits for a later frame.
        if (!this.backgroundManager.ShowNewLevelAnimationAfterClear())
        {
          this.PrepareNextWave(false);
        }
        else if (this.backgroundManager.state == BackgroundManager.State.Nornaml)
        {
          // The next wave is looked up only to pass its tier to the animation; the saved stage is
          // changed later, in PrepareNextWave.
          ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
          this.backgroundManager.ShowNewLevelAnimation(nextWave.tierIdentifier);
        }
        else if (this.backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen)
        {
          this.PrepareNextWave(false);
        }
      }
    }

    // Runs on every frame that is not skipped, whatever the wave state; the method itself decides
    // whether a popup is due.
    this.EntryScenePlay();
  }

  /// <summary>
  /// Releasing first means at most one warning object is held, and a repeated request starts the
  /// clip again from time 0.
  /// </summary>
  public void RequestBossWarningAnimation()
  {
    this.ReleaseBossWarningAnimation();

    bossWarningAnimation = BlSingleton<BossWarningAnimationManager>.Instance.Animation();
    bossWarningAnimation.SetActive(true);
    bossWarningAnimation.GetComponent<Animator>().Play("boss", 0, 0.0f);

    BlSingleton<TZSoundManager>.Instance.Play(
      BlAudioSource.Type.Effect,
      (int)BlAudioSource.Track.All,
      "Boss_alarm(-10d).wav",
      false
    );
  }

  /// <summary>
  /// Does nothing when no warning is held; otherwise hides the object, drops the reference and
  /// stops the alarm sound.
  /// </summary>
  public void ReleaseBossWarningAnimation()
  {
    if (bossWarningAnimation != null)
    {
      bossWarningAnimation.SetActive(false);
      bossWarningAnimation = null;

      BlSoundManager.Instance.Stop("Boss_alarm(-10d).wav");
    }
  }

  /// <summary>
  /// Advances the saved stage by bossState and then re-prepares the wave; the Flee and
  /// RetryBossStage branches force cleanCurrentMemory to true whatever the caller passed.
  /// </summary>
  public void PrepareNextWave(bool cleanCurrentMemory)
  {
    ZombieDataTableWaveTierInfo tierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo(
      (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
    );

    if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Normal)
    {
      ZombieDataTableWaveTierInfo nextWaveInstance = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave(
        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave
      );

      if (nextWaveInstance.tierIdentifier != (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier)
      {
        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTier(1.0);

        // Only a new highest tier updates the stored maximum and submits it to the leaderboard.
        if (BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.totalMaxReachedTier < nextWaveInstance.tierIdentifier)
        {
          BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetMaxReachedTier(
            nextWaveInstance.tierIdentifier
          );

          BlSingleton<TZGameCenterManager>.Instance.SetLeaderboardData(
            "LEADERBOARD_ID_PLACEHOLDER",
            (long)BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.totalMaxReachedTier);
        }
      }

      // Logging
      {
        // The stage-clear event depends on the next wave being wave 1, not on the tier changing.
        if (nextWaveInstance.currentWaveIdentifier == 1)
        {
          TZAnalyticsManager.LogStageClearIntegratedEvent();
        }

        // Read before currentTier is reassigned below, so this is the tier just played; leaving
        // its last wave logs a boss trial with the try count and the flee streak.
        ZombieDataTableWaveTierInfo nextTierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo(
          (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
        );

        // 보스스테이지에서 스테이지가 변경된 경우
        if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == nextTierInfo.maxWaveIdentifier)
        {
          TZAnalyticsManager.LogBossTrialEvent(
            (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
            BlSingleton<GameSaveDataManager>.Instance.stage.BossStageClearTryCount_Get(),
            BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount
          );
        }
      }

      // From here the saved tier is the next wave's tier, so the lookups below use the new tier.
      BlSingleton<GameSaveDataManager>.Instance.stage.currentTier = nextWaveInstance.tierIdentifier;

      // The implant value shortens a tier's normal waves: with maxWaveIdentifier 10 and a value of
      // 2, any next wave of 8 or higher jumps straight to wave 10.
      int gnbImplantDecreaseWaveCount = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(
        GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier
      );

      // 특정 웨이브 이상 진행되면 스테이지 클리어 연출을 건너뛰고 바로 보스 스테이지로 이동함
      if (nextWaveInstance.currentWaveIdentifier >= (nextWaveInstance.maxWaveIdentifier - gnbImplantDecreaseWaveCount))
      {
        BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = nextWaveInstance.maxWaveIdentifier;
      }
      else
      {
        BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = nextWaveInstance.currentWaveIdentifier;
      }

      ZombieDataTableWaveTierInfo nextTierInfo2 = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo(
        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
      );

      // 보스스테이지에 진입할 경우 해당 보스에 대한 시도하기 수를 증가시킴
      if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == nextTierInfo2.maxWaveIdentifier)
      {
        // This check runs after the skip above, so both a normal step and a jump onto the last
        // wave count as an attempt.
        BlSingleton<GameSaveDataManager>.Instance.stage.BossStageClearTryCount_BeginBossStage();
      }

      // A normal advance ends any flee streak.
      BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount = 0;
    }
    else if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Flee)
    {
      // Picks a random wave in 1..maxWaveIdentifier of the current tier, retrying until
      // GetWaveType reports Normal; Random.Range excludes its upper bound, hence the +1.
      int newCurrentWave;

      do
      {
        newCurrentWave = UnityEngine.Random.Range(1, tierInfo.maxWaveIdentifier + 1);
      }
      while (ZombieDataTableStageRecordWaveInfo.GetWaveType(newCurrentWave) != ZombieDataTableStageRecordWaveInfo.WaveType.Normal);

      BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = newCurrentWave;

      // Each flee adds one to the streak that the Normal branch logs and then resets to 0.
      BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount += 1;
      cleanCurrentMemory = true;

      this.ReleaseBossWarningAnimation();
    }
    else if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.RetryBossStage)
    {
      // Retry returns to Normal, removes the registered boss-clear event and restores the wave
      // stored in bossFleeWave.
      BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Unregister(TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage);
      BlSingleton<GameSaveDataManager>.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
      BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = BlSingleton<GameSaveDataManager>.Instance.stage.bossFleeWave;

      ZombieDataTableWaveTierInfo nextTierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo(
        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
      );

      // Counted only when that wave is the tier's last and the current wave has run at least 3
      // seconds; the timer still holds the old value because Prepare runs later.
      if (
        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == nextTierInfo.maxWaveIdentifier &&
        this.CurrentStagePlayTime_Get() >= 3.0
      )
      {
        BlSingleton<GameSaveDataManager>.Instance.stage.BossStageClearTryCount_RetryBossStage();
      }

      cleanCurrentMemory = true;
    }

    // Effects, zombies and hero memory from the old wave are released before Prepare sets up the
    // new one.
    if (cleanCurrentMemory)
    {
      EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Reset();
      this.ZombieManager_Get().ReleaseAllZombies();
      heroManager.ReturnMemory();
    }

    // Runs after the saved tier and wave have been updated by the branches above.
    BlSingleton<UILayerController>.Instance.GNBController.CheckUIUnlock();

    this.Prepare();

    // Set after Prepare, which clears it, so the following Update returns early exactly once.
    this.stopUpdate = true;
  }

  /// <summary>
  /// A wider release than PrepareNextWave's: it also notifies heroes of the next wave, releases
  /// drones, returns background pool objects and hides the boss warning.
  /// </summary>
  public void ReleaseMemories()
  {
    this.heroManager.OnNextWave();

    EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Reset();

    this.ZombieManager_Get().ReleaseAllZombies();
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.ReleaseAllDrones();

    BlSingleton<BackgroundMemoryPoolManager>.Instance.Return();

    heroManager.ReturnMemory();
    this.ReleaseBossWarningAnimation();
  }

  public ZombieManager ZombieManager_Get()
  {
    return zombieManager;
  }

  public HeroManager HeroManager_Get()
  {
    // Compared as UnityEngine.Object, so a destroyed component also counts as null and is looked
    // up again.
    if ((UnityEngine.Object)this.heroManager == (UnityEngine.Object)null)
    {
      this.heroManager = this.GetComponentInChildren<HeroManager>();
    }

    return this.heroManager;
  }

  /// <summary>
  /// Battle input is accepted only while no UI layer is open.
  /// </summary>
  public bool BattleInputValid()
  {
    if (BlSingleton<UILayerController>.Instance.IsLayerOpened)
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Cleanup before leaving the scene: drones are released and their manager deactivated, coins
  /// returned, all sounds stopped and pooled objects returned.
  /// </summary>
  public void ReleaseMemoryForSceneReLoad()
  {
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.ReleaseAllDrones();
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.gameObject.SetActive(false);
    this.ReleaseBossWarningAnimation();

    this.coinManager.ReturnMemory();

    BlSoundManager.Instance.StopAll();
    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return();
  }

  public void PlayAwaken()
  {
    this.ReleaseMemoryForSceneReLoad();

    Application.LoadLevel("SceneAwaken");
  }

  /// <summary>
  /// Freezes the wave, effect and hero updates and resets the skill effect board before the awaken
  /// scene change; nothing is released here.
  /// </summary>
  public void AwakenWillBeOccured()
  {
    ZombieManager_Get().waveManager.stopUpdate = true;

    effectCapsuleManager.stopUpdate = true;
    heroManager.stopUpdate = true;
    BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Reset();
    BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.enabled = false;
  }

  public void BattleUnityUIRectTransformList_Initialize()
  {
    battleUnityUIRectTransformList.Add(
        GameObject.Find("Canvas").transform.FindChild("IconBackground").GetComponent<RectTransform>()
    );

    battleUnityUIRectTransformList.Add(
      GetZombieHealthBarController().rectTransform.FindChild("BossFleeButton").GetComponent<RectTransform>()
    );

    battleUnityUIRectTransformList.Add(
      GetZombieHealthBarController().rectTransform.FindChild("BossRetryButton").GetComponent<RectTransform>()
    );

    // A null or empty tag array adds nothing to the list.
    if (upgradeHeroTags != null && upgradeHeroTags.Length > 0)
    {
      battleUnityUIRectTransformList.Add(upgradeHeroTags);
    }
  }

  public void BattleUnityUIRectTransformList_Add(RectTransform rectTransform)
  {
    battleUnityUIRectTransformList.Add(rectTransform);
  }

  public void BattleUnityUIRectTransformList_Remove(RectTransform rectTransform)
  {
    battleUnityUIRectTransformList.Remove(rectTransform);
  }

  /// <summary>
  /// Returns true when any active listed rect contains the screen position; inactive rects are
  /// skipped, and an empty list never blocks.
  /// </summary>
  public bool TouchInputBlockedByUnityUIComponent(Vector2 positionScreen)
  {
    int rectTransformCount = battleUnityUIRectTransformList.Count;

    for (int i = 0; i < rectTransformCount; i++)
    {
      if (battleUnityUIRectTransformList[i].gameObject.activeInHierarchy)
      {
        if (battleUnityUIRectTransformList[i].RectScreenCoordinate().Contains(positionScreen))
        {
          return true;
        }
      }
    }

    return false;
  }

  private void IntializeObject()
  {
    BlSingleton<InfoSideController>.Instance.Initialize();
    BlSingleton<UIMineFactoryManager>.Instance.Initialize();
  }

  /// <summary>
  /// The main track starts only if it is not already playing, so it carries on across waves, while
  /// the ambience track is switched on each call.
  /// </summary>
  public void PlayBGM()
  {
    if (!BlSoundManager.Instance.IsPlaying("BGM_ingame.wav"))
    {
      BlSingleton<TZSoundManager>.Instance.Play(
        BlAudioSource.Type.BGM,
        (int)BlAudioSource.Track.All,
        "BGM_ingame.wav",
        true
      );
    }

    string[] audioFileName = {
      "ambience_battle01.wav",
      "ambience_battle02.wav",
      "ambience_battle03.wav",
      "ambience_battle04.wav",
      "ambience_battle05.wav",
      "ambience_battle06.wav"
    };

    // All six ambience tracks are stopped first so that only the one chosen below plays.
    for (int i = 0; i < 6; i++)
    {
      BlSoundManager.Instance.Stop(audioFileName[i]);
    }

    // The tier picks the ambience cyclically: tier 1 uses the first file, tier 6 the sixth, and
    // tier 7 wraps back to the first.
    BlSingleton<TZSoundManager>.Instance.Play(
      BlAudioSource.Type.BGM,
      (int)BlAudioSource.Track.All,
      audioFileName[
        ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier - 1) % 6
      ],
      true
    );

  }

  void CurrentStagePlayTime_Update()
  {
    // Only frames that are not skipped by stopUpdate add to the timer.
    this.currentWavePlayTime += Time.deltaTime;
  }

  void CurrentStagePlayTime_Reset()
  {
    this.currentWavePlayTime = 0.0;
  }

  double CurrentStagePlayTime_Get()
  {
    return this.currentWavePlayTime;
  }

  // Popup Opened
  public void PopupEnabled()
  {
    // Updates are paused only when the UI controller actually reports an open layer.
    if (!BlSingleton<UILayerController>.Instance.IsLayerOpened)
    {
      return;
    }

    BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(false);
  }

  // Popup Closed
  public void PopupDisabled()
  {
    // Updates resume only once no layer remains open, so closing a popup while another layer is
    // still open keeps them paused.
    if (BlSingleton<UILayerController>.Instance.IsLayerOpened)
    {
      return;
    }

    BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
  }

  /// <summary>
  /// Called from every Update; it shows at most one popup per call, and only after the battle guide
  /// tutorial is complete, outside the new-level animation and while no layer is open.
  /// </summary>
  public void EntryScenePlay()
  {
    if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle))
    {
      return;
    }

    if (backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen)
    {
      return;
    }

    if (BlSingleton<UILayerController>.Instance.IsLayerOpened)
    {
      return;
    }

    // While the abuse flag is set, the abuse warning is created and sale popups are not checked.
    if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.bAbused)
    {
      UIPopupManager.CreateAbuseWarningPopup();
    }
    else if (noticePopupManager.CheckBattleScenePopupEnable() && BlSingleton<NoticeSaveDataManager>.Instance.noticeData.salePopupList.Count > 0)
    {
      // Sale popups are taken from the front of the list, and each entry is removed once its popup
      // has been created.
      noticePopupManager.CreateSalesPopup(BlSingleton<NoticeSaveDataManager>.Instance.noticeData.salePopupList[0]);
      BlSingleton<NoticeSaveDataManager>.Instance.noticeData.salePopupList.RemoveAt(0);
    }
  }

  public ZombieHealthBarController GetZombieHealthBarController()
  {
    // Cached after the first lookup of the ZombieWaveInfo object by name.
    if (zombieHealthBarController == null)
      zombieHealthBarController = GameObject.Find("ZombieWaveInfo").GetComponent<ZombieHealthBarController>();

    return zombieHealthBarController;
  }

  /// <summary>
  /// Declining the ad only resets the drone's not-appear timer.
  /// </summary>
  public void AdEventHandler_DronePopup_RequestAd_NO()
  {
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetAdDroneNotAppearTime(true);
  }

  public void AdEventHandler_DronePopup_SendReward(DroneAdRewardType rewardType, double rewardTotalAmount)
  {
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetAdDroneNotAppearTime(true);

    switch (rewardType)
    {
      case DroneAdRewardType.Enzyme:
        {
          // The total is split over 10 coins at the total's exponent: for a total of 5e6 with
          // exponent 6 from the helper, each coin carries 5e5, sent as mantissa 0.5 with exponent
          // 6.
          int coinCount = 10;
          double amountPerCoin = rewardTotalAmount / coinCount;
          double totalMantissa = 0.0;
          int exponent = 0;

          CurrencyHelper.GetTotalCurrencyToExponential(rewardTotalAmount, out totalMantissa, out exponent);
          float coinMantissa = (float)(amountPerCoin / Math.Pow(10.0, exponent));

          BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCEnzyme(rewardTotalAmount);
          // The message carries the whole amount as mantissa and exponent, while each coin carries
          // only its share.
          TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Enzyme, new object[] { totalMantissa, exponent });

          for (int i = 0; i < coinCount; i++)
          {
            coinManager.Enzyme_GenerateWithPopping((Vector3)BlVector2Helper.Create(0.0f, 0.0f), coinMantissa, exponent, true);
          }
        }
        break;

      case DroneAdRewardType.Gold:
        {
          int coinCount = 10;
          double amountPerCoin = rewardTotalAmount / coinCount;
          double totalMantissa = 0.0;
          int exponent = 0;

          CurrencyHelper.GetTotalCurrencyToExponential(rewardTotalAmount, out totalMantissa, out exponent);
          float coinMantissa = (float)(amountPerCoin / Math.Pow(10.0, exponent));

          // Gold is also added to the factory's gained-gold statistic, which the enzyme case
          // leaves alone.
          BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetGainedGold(rewardTotalAmount);
          BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCGold(rewardTotalAmount);
          TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Gold, new object[] { totalMantissa, exponent });

          for (int i = 0; i < coinCount; i++)
          {
            coinManager.Gold_GenerateWithPopping((Vector3)BlVector2Helper.Create(0.0f, 0.0f), coinMantissa, exponent, true);
          }
        }
        break;

      case DroneAdRewardType.Crystal:
        {
          // Crystals are whole numbers, truncated and split over 5 coins with the remainder on the
          // last coin; a total of 23 gives four coins of 4 and one of 7.
          int coinCount = 5;
          int totalCrystal = (int)rewardTotalAmount;
          int remainder = totalCrystal % coinCount;

          TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Crystal, new object[] { totalCrystal });

          int crystalPerCoin = (totalCrystal - remainder) / coinCount;

          for (int i = 0; i < coinCount; i++)
          {
            if (i != coinCount - 1)
            {
              coinManager.Crystal_GenerateWithPopping((Vector3)BlVector2Helper.Create(0.0f, 0.0f), crystalPerCoin, 0, true);
            }
            else
            {
              coinManager.Crystal_GenerateWithPopping((Vector3)BlVector2Helper.Create(0.0f, 0.0f), crystalPerCoin + remainder, 0, true);
            }
          }

          TZSceneHelper.Scene().coinManager.uiCrystalController.FadeIn();
        }
        break;
    }
  }

  public void ItemTempEventHandler_EnzymePack(double amount, int exponent)
  {
    // The pack amount is narrowed to float and split across 10 item drones by the drone manager;
    // the gold pack below does the same.
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestItemDrones(DroneController.Present.Enzyme, (float)amount, exponent, 10);
  }

  public void ItemTempEventHandler_GoldPack(double amount, int exponent)
  {
    BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestItemDrones(DroneController.Present.Gold, (float)amount, exponent, 10);
  }

  public void ItemTempEventHandler_KillAllZombies(UIItemData dataInfo)
  {
    // Spawning stays off until Prepare turns it back on at the next wave.
    zombieManager.EnableZombieSpawn(false);
    zombieManager.ReleaseAllReadyStateZombies();

    BlSingleton<TZSoundManager>.Instance.Play(
      BlAudioSource.Type.Effect,
      (int)BlAudioSource.Track.All,
      "UI_item_eraser.wav",
      false
    );

    GameObject eraserObject = Instantiate(
      (GameObject)BlResourcesLoader.Instance.Load("Nuclear_effect.prefab"),
      BlVector3Helper.Create(0.0f, 1.5f, 0.0f),
      Quaternion.identity
    ) as GameObject;

    ItemEraserController eraserController = eraserObject.GetComponent<ItemEraserController>();
    eraserController.SetEraserData(dataInfo);
    eraserController.StartEraser();

    double totalEnzyme = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward(
      (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
      (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave
    );
    // The wave's full enzyme reward is scaled by the enzyme multiplier and paid out at once as a
    // single coin.
    totalEnzyme *= TZCurrencyEffect.GetIncreaseEnzymeMutiply();

    double mantissa;
    int exponent;
    CurrencyHelper.GetTotalCurrencyToExponential(totalEnzyme, out mantissa, out exponent);

    coinManager.Enzyme_GenerateWithPopping(BlVector3Helper.Create(0.0f, 1.5f, 0.0f), (float)mantissa, exponent, false);
  }

  public void ItemTempEventHandler_InitializeSkillCoolTime()
  {
    BlSingleton<TZSoundManager>.Instance.Play(
      BlAudioSource.Type.Effect,
      (int)BlAudioSource.Track.All,
      "UI_item_reset.wav",
      false
    );

    this.HeroManager_Get().ResetAllHeroesSkillCoolTime();
  }

  /// <summary>
  /// Groups a drone ad reward type with an item shop type and a drone present identifier; all three
  /// fields are set through the constructor.
  /// </summary>
  private struct AcquireReward_ItemFreeTicket_InitialData
  {
    public DroneAdRewardType uiDroneAdRewardType;
    public ItemShopType itemType;
    public DroneController.Present dronePresentIdentifier;

    public AcquireReward_ItemFreeTicket_InitialData(DroneAdRewardType uiDroneAdRewardType, ItemShopType itemType, DroneController.Present dronePresentIdentifier)
    {
      this.uiDroneAdRewardType = uiDroneAdRewardType;
      this.itemType = itemType;
      this.dronePresentIdentifier = dronePresentIdentifier;
    }
  }
}
