/*
 * Runs the stage-change overlay and swaps the background prefab for the current tier.
 * ShowNewLevelAnimation stores a stage identifier and moves the state to
 * ShowNewLevelAnimationClose. The state setter does each state's entry work, such as spawning the
 * overlay, toggling input and filling the stage texts. OnUpdate polls the overlay animator's
 * playback time to move from Close to Open and then back to Nornaml. During Open it also drives
 * the zombie health bar controller's stage info. LoadBackgroundRandomly instantiates the
 * background prefab named in the stage table for the current tier, and keeps the existing one when
 * the names match.
 */
using UnityEngine;
using UnityEngine.UI;


public class BackgroundManager : BlMonoBehaviourObject
{
    public GameObject invisibleWallPrefab;
    public GameObject newLevelAnimationPrefab;
    

    public enum State
    {
        Nornaml,
        ShowNewLevelAnimationClose,
        ShowNewLevelAnimationOpen,
    }


    /// <summary>
    /// Every assignment runs the entry actions for the new value, even when it equals the old one.
    /// Entering Nornaml destroys the overlay.
    /// </summary>
    public BackgroundManager.State state
    {
        get
        {
            return _state;
        }
        private set
        {
            _state = value;


            switch (state)
            {
                case BackgroundManager.State.Nornaml:
                {
                    DeleteNewLevelAnimation();


                    break;
                }
                case BackgroundManager.State.ShowNewLevelAnimationClose:
                {
                    BlSingleton<BlInputManager>.Instance.IsEnable = false;


                    BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 4, "change_stage.wav", false);


                    // Any earlier overlay is removed first, so repeated calls never leave two
                    // overlays on the canvas.
                    DeleteNewLevelAnimation();
                    
                    newLevelAnimationObject = (GameObject.Instantiate(newLevelAnimationPrefab) as GameObject).GetComponent<NewLevelAnimationScriptData>();
                    newLevelAnimationObject.rectTransform.SetParent(GameObject.Find("Canvas").transform);
                    newLevelAnimationObject.rectTransform.anchoredPosition = BlVector2Helper.Create(0, 0);
                    newLevelAnimationObject.rectTransform.localScale = BlVector3Helper.Create(1, 1, 1);


                    textStageName = newLevelAnimationObject.rectTransform.FindChild("PanelStageName").FindChild("TextStageName").GetComponent<Text>();
                    string textIdentifier = "sta";
                    // Identifiers are treated as 1-based and wrap over the prefab count. With
                    // PrefabCount 5 and identifier 7, sceneNumber is 6 % 5 + 1 = 2 and textNumber
                    // is 6 / 5 + 1 = 2. Identifier 5 gives scene 5 and number 1.
                    int sceneNumber = (newLevelAnimationStageIdentifier-1) % BlSingleton<StageDataTable>.Instance.PrefabCount() + 1;
                    int textNumber = (newLevelAnimationStageIdentifier-1) / BlSingleton<StageDataTable>.Instance.PrefabCount() + 1;
                    // The format pads to four digits, so scene 2 builds the key "sta0002" for the
                    // string table.
                    textIdentifier = textIdentifier.Append(sceneNumber.ToString("0000"));
                    textStageName.text = BlSingleton<StringDataTable>.Instance.Get(textIdentifier);


                    textStageNumber = newLevelAnimationObject.rectTransform.FindChild("PanelStageName").FindChild("TextStageNumber").GetComponent<Text>();
                    textStageNumber.text = textNumber.ToString();


                    
                    // The overlay is placed one sibling after the GNB controller, so it renders
                    // above it.
                    newLevelAnimationObject.rectTransform.SetSiblingIndex(BlSingleton<UILayerController>.Instance.GNBController.rectTransform.GetSiblingIndex() + 1);


                    // The close clip starts at time zero. OnUpdate waits for CurrentPlaybackTime
                    // to reach 1.0 before switching to Open.
                    newLevelAnimationObject.animator.Play("NewLevelAnimationClose", 0, 0.0f);
                    BlUnityUIObjectHelper.InteractUserInput(newLevelAnimationObject.gameObject, true);
                    BlUnityUIObjectHelper.BlockUserInput(newLevelAnimationObject.gameObject, true);


                    playTime = 0.0f;


                    break;
                }
                case BackgroundManager.State.ShowNewLevelAnimationOpen:
                {
                    // Input is turned back on when the opening clip starts, not when the overlay
                    // is finally destroyed.
                    BlSingleton<BlInputManager>.Instance.IsEnable = true;


                    newLevelAnimationObject.animator.Play("NewLevelAnimationOpen", 0, 0.0f);


                    BlUnityUIObjectHelper.InteractUserInput(newLevelAnimationObject.gameObject, false);
                    BlUnityUIObjectHelper.BlockUserInput(newLevelAnimationObject.gameObject, false);


                    // The stage texts are made fully transparent for the opening clip.
                    textStageName.color = BlColorHelper.Create(1, 1, 1, 0);
                    textStageNumber.color = BlColorHelper.Create(1, 1, 1, 0);


                    playTime = 0.0f;
                    // Cleared so the one-time step in OnUpdate can run once for this opening.
                    requestedStageTransitAnimation = false;


                    break;
                }
                default:
                {
                    break;
                }
            }
        }
    }
    private BackgroundManager.State _state;


    [HideInInspector]
    public BackgroundController currentBackgroundController;


    private NewLevelAnimationScriptData newLevelAnimationObject;
    private float playTime;
    private Text textStageName;
    private Text textStageNumber;
    /// <summary>
    /// Set by ShowNewLevelAnimation. It is read when the overlay texts are built and when prefabs
    /// are prepared for the stage.
    /// </summary>
    private int newLevelAnimationStageIdentifier;
    /// <summary>
    /// Becomes true once the Open state has moved the overlay below the background.
    /// </summary>
    private bool requestedStageTransitAnimation;


    private ZombieHealthBarController zombieHealthBarController;


    private bool unloadUnusedAssets;


    protected override void OnAwake()
    {
        // Cached once at awake. The Open state in OnUpdate uses it every frame.
        zombieHealthBarController = TZSceneHelper.Scene().GetZombieHealthBarController();


    }


    protected override void OnUpdate()
    {
        // The flag is only cleared here and has no other effect in this class.
        if (unloadUnusedAssets)
        {
            unloadUnusedAssets = false;
        }


        switch (state)
        {
            case BackgroundManager.State.Nornaml:
            {
                break;
            }
            case BackgroundManager.State.ShowNewLevelAnimationClose:
            {
                playTime += Time.deltaTime;


                // Zombie prefabs are prepared for the stage before the Open entry actions run, in
                // the same frame the close clip finishes.
                if (newLevelAnimationObject.animator.CurrentPlaybackTime() >= 1.0f)
                {
                    BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabPrepareForStage(newLevelAnimationStageIdentifier);
                    state = BackgroundManager.State.ShowNewLevelAnimationOpen;
                }


                break;
            }
            case BackgroundManager.State.ShowNewLevelAnimationOpen:
            {
                playTime += Time.deltaTime;


                // Until the one-time step fires, and for tiers above 1, the stage info is
                // refreshed each frame with the previous tier.
                if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1)
                {
                    if (requestedStageTransitAnimation == false)
                    {
                        zombieHealthBarController.UpdateStageInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier - 1);
                    }
                }


                // The one-time step waits until the health bar's stage info animation flag is
                // false and the open clip has reached 0.2.
                if ((requestedStageTransitAnimation == false)
                &&  (zombieHealthBarController.stageInfoAnimation == false)
                &&  (newLevelAnimationObject.animator.CurrentPlaybackTime() >= 0.2f))
                {
                    requestedStageTransitAnimation = true;


                    // The overlay moves to one index below the Background object, so it no longer
                    // covers the background layer.
                    newLevelAnimationObject.rectTransform.SetSiblingIndex(BlSingleton<UILayerController>.Instance.Background.transform.GetSiblingIndex() - 1);


                    if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1)
                    {
                        zombieHealthBarController.StageInfoAnimation_Show();
                    }
                }


                // When the open clip ends, the setter destroys the overlay, and then the stage
                // info shows the current tier.
                if (newLevelAnimationObject.animator.CurrentPlaybackTime() >= 1.0f)
                {
                    state = BackgroundManager.State.Nornaml;


                    zombieHealthBarController.UpdateStageInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
                }


                break;
            }
            default:
            {
                break;
            }
        }
    }


    /// <summary>
    /// Entry point for the whole sequence. The rest is advanced by OnUpdate.
    /// </summary>
    public void ShowNewLevelAnimation(int stageIdentifier)
    {
        newLevelAnimationStageIdentifier = stageIdentifier;
        state = BackgroundManager.State.ShowNewLevelAnimationClose;
    }


    /// <summary>
    /// The overlay is detached before Destroy. Unity destroys objects at the end of the frame, so
    /// detaching removes it from the canvas at once.
    /// </summary>
    private void DeleteNewLevelAnimation()
    {
        if (newLevelAnimationObject != null)
        {
            newLevelAnimationObject.rectTransform.SetParent(null);
            GameObject.Destroy(newLevelAnimationObject.gameObject);
            newLevelAnimationObject = null;
        }
    }


    /// <summary>
    /// Returns true only when the boss state is Normal and the next wave belongs to a different
    /// tier than the current one.
    /// </summary>
    public bool ShowNewLevelAnimationAfterClear()
    {
        if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Normal)
        {
            ZombieDataTableWaveTierInfo nextStageWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
            if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier != nextStageWave.tierIdentifier)
            {
                return true;
            }
        }


        return false;
    }


    public void LoadBackgroundRandomly()
    {
        // The prefab file name comes from the stage table entry for the current tier.
        string backgroundFileName = BlSingleton<StageDataTable>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier).fileName;


        string partialFilePath = "Object/Background/Prefab/";


        // The flag is set even when the method returns early because the prefab is unchanged.
        unloadUnusedAssets = true;


        if (currentBackgroundController != null)
        {
            // A matching prefab name keeps the existing background and skips the reload.
            if (currentBackgroundController.prefabName.Equals(backgroundFileName))
            {
                return;
            }
            else
            {
                Destroy(currentBackgroundController.gameObject);
            }
        }


        partialFilePath = partialFilePath.Append(backgroundFileName);
        // Loads "Object/Background/Prefab/" plus the file name from Resources and spawns it at the
        // origin with no rotation.
        currentBackgroundController = (GameObject.Instantiate(Resources.Load(partialFilePath), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<BackgroundController>();


        // The name is stored so the next call can compare against it.
        currentBackgroundController.prefabName = backgroundFileName;
    }
}
