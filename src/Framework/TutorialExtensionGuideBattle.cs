/*
 * Runs the opening battle guide as a chain of timed steps driven by Update: a one-second fade from
 * black, eight tapped text captions, and then the next-level animation. Reset builds the chain as
 * a parent TutorialItem with sub-items. Update takes one sub-item at a time and advances when its
 * own case clears processingSubTutorialItem. While the guide runs, the coin, wave and bottom-bar
 * UI are pushed off screen by one screen height, and they come back only when the last step
 * finishes. Each frame, screen presses also build up accel and spawn ring tap effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialExtensionGuideBattle : BlSingleton<TutorialExtensionGuideBattle> {
	private float playTime;
	private List<TutorialExtensionGuideBattleTextObjectController> textControllerList = new List<TutorialExtensionGuideBattleTextObjectController>();
	private TutorialItem battleTutorialItem;
	private TutorialItem processingSubTutorialItem;
	private BlCanvasPainterController canvasPainter;
	
	public bool initialized;
	
	private TutorialExtensionGuideBattleTextObjectController currentTextController;

	public bool skipFrame;
	public bool resetOnUpdate;

	bool physicsInitialized;
	public float gravity = -100.0f;
	public float increaseAccelPerTap = 100.0f;
	public float moveSpeed;
	public float accel;
	public float textBeginPosFactor = 2.5f;
	public float tapAccelFactor = 1.5f;
	public float totalMoveTime = 7.0f;
	public Vector2 textMoveBeginPosition;

	bool guiComponentMoved;

	public Color textColor = new Color(1, 1, 1, 0);
	public Color outlineColor = new Color(0, 0, 0, 0);
	public int fontSize = 34;
	public float deAcelFactor = 0.05f;
	public float startIncreaseAlpha = 0.3f;
	public float startDecreaseAlpha = 0.6f;

	/// <summary>
	/// Builds the chain only for a fresh game. If the save is already past wave 1 or tier 1, it
	/// calls the two-argument Complete with true and returns without building anything.
	/// </summary>
	void Awake () {
		canvasPainter = null;

		// Skip tutorial
		if(BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle))
		{
			return;
		}

		if((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1)
		{
			BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
			return;
		}

		Reset();
	}

	/// <summary>
	/// Spreads a restart over two frames. The next Update only clears skipFrame, and the one after
	/// runs Reset. Clearing guiComponentMoved makes Update run GUIComponent_Hide again.
	/// </summary>
	public void PrepareReset(){
		skipFrame = true;
		resetOnUpdate = true;
		guiComponentMoved = false;
	}
	
	/// <summary>
	/// Any painter left over from an interrupted fade is released before the state is cleared.
	/// Existing text controllers are dropped from the list without being released.
	/// </summary>
	void Reset(){
		playTime = 0.0f;
		battleTutorialItem = null;
		processingSubTutorialItem = null;
		guiComponentMoved = false;
		
		if(canvasPainter != null) {
			canvasPainter.Release();
			canvasPainter = null;
		}
		textControllerList.Clear();
		currentTextController = null;

		TutorialItem battleItem = new TutorialItem(TutorialIdentifier.GuideBattle);
		TutorialItem fadeInItem = new TutorialItem(TutorialIdentifier.GuideBattle_FadeIn);
		battleItem.AddSubTutorialItem(fadeInItem);

		// Each key is stored as additionalData[0] of a WaitingTap step and is later looked up in
		// GuideDataTable. The order here is the order in which the captions appear.
		string[] dataStringArray = new string[8]{"tut002", "tut003", "tut004", "tut005", "tut006", "tut007", "tut008", "tut009"};
		for(int i = 0; i < dataStringArray.Length; ++i)
		{
			TutorialItem waitingTapItem = new TutorialItem(TutorialIdentifier.GuideBattle_WaitingTap, dataStringArray[i]);
			battleItem.AddSubTutorialItem(waitingTapItem);
		}

		TutorialItem nextWaveItem = new TutorialItem(TutorialIdentifier.GuideBattle_NextWave);
		battleItem.AddSubTutorialItem(nextWaveItem);
		BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(battleItem);
		
		battleTutorialItem = BlSingleton<TutorialManager>.Instance.GetTutorialItem(TutorialIdentifier.GuideBattle);
		processingSubTutorialItem = null;
	}
	
	public void WakeUp() {
	}

	// Use this for initialization
	void Start () {
	}

	public bool Valid() {
		// Skip tutorial
		if(BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return false;
		}
			
		return true;
	}
	
	// Update is called once per frame
	void Update () {
		// Stops at the first failing gate: the manager is inactive, the guide reports complete, or
		// the scene is not ScenePlay.
		if(!BlSingleton<TutorialManager>.Instance.active) {
			return;
		}	
		if(!BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid()) {
			return;
		}
		
		if(Application.loadedLevelName != "ScenePlay") {
			return;
		}
	
		if(skipFrame) {
			skipFrame = false;
			return;
		}
		
		if(resetOnUpdate) {
			Reset();
			resetOnUpdate = false;
		}
	
		if(!guiComponentMoved) {
			GUIComponent_Hide();
		}
		
		// Physics initialize
		if(!physicsInitialized) {
			physicsInitialized = true;
			textMoveBeginPosition = TZSceneHelper.Scene().HeroManager_Get().Hero(0).PositionInMainCamera().ToVector2().MoveY(textBeginPosFactor).ToScreenCoordinatePosition();

			moveSpeed = (BlDeviceInfo.ScreenRectScreenCoordinate().Top() - textMoveBeginPosition.y) / totalMoveTime;
			gravity = -1.0f * moveSpeed * 0.5f;
			increaseAccelPerTap = moveSpeed * tapAccelFactor;
		}
		// Input test
		if(BlSingleton<BlInputManager>.Instance.Valid()) {
			List<BlInputUnit> pressedInputUnitList =
				BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);

			// The change is per frame and not scaled by deltaTime. In the example above, a
			// released frame removes 150 × 0.05 = 7.5.
			if(pressedInputUnitList.Count > 0) {
				// When pressing
				accel += increaseAccelPerTap;
			}
			else {
				// When unpressing
				accel -= increaseAccelPerTap * deAcelFactor;
			}

			if(accel >= moveSpeed * 2.0f) {
				accel = moveSpeed * 2.0f;
			}

			// Gravity is applied after the cap and is scaled by time. accel is then clamped so it
			// never goes negative.
			accel += gravity * Time.deltaTime;
			if(accel < 0.0f) {
				accel = 0.0f;
			}

			// Ring effects appear only while a caption step is active, one at the world position
			// of each pressed input.
			if(processingSubTutorialItem != null && processingSubTutorialItem.tutorialIdentifier == TutorialIdentifier.GuideBattle_WaitingTap)
			{
				int pressedInputUnitListCount = pressedInputUnitList.Count;
				for(int i = 0; i < pressedInputUnitListCount; ++i) {
					TapEffectController tapEffectController = BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.Ring);
					tapEffectController.transform.position =
						(Vector3)pressedInputUnitList[i].RecordCurrent().PositionWorldCoordinate();
				}
			}
		}
	
		// Process item
		if(processingSubTutorialItem == null) {
			battleTutorialItem.PrepareNextSubItem();
			processingSubTutorialItem = battleTutorialItem.CurrentProcessingSubItem();

			if(processingSubTutorialItem == null) {
				BlSingleton<TutorialManager>.Instance.active = false;
				return;
			}
			
			playTime = 0.0f;
		}

		playTime += Time.deltaTime;
		if(processingSubTutorialItem != null) {
			switch(processingSubTutorialItem.tutorialIdentifier) {
			// On its first frame this step covers the screen with an opaque black painter. On
			// later frames the opacity is 1 - playTime, so at 0.25 s it is 0.75. After one second
			// the painter is released and the step is cleared so the next one starts.
			case TutorialIdentifier.GuideBattle_FadeIn:
				if(processingSubTutorialItem.state == TutorialItem.State.Waiting) {
					// Initialize
					canvasPainter = BlCanvasPainterController.Create();
					canvasPainter.SetRectScreen();
					canvasPainter.SetColor(0.0f, 0.0f, 0.0f, 1.0f);
					processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
				}
				else {
					canvasPainter.SetOpacity(1.0f - playTime / 1.0f);
				}
				
				if(playTime >= 1.0f) {
					canvasPainter.Release();
					canvasPainter = null;
					processingSubTutorialItem = null;
				}
			break;
			case TutorialIdentifier.GuideBattle_WaitingTap:
				// Creates one caption per step. The step ends once the current caption sets
				// nextTextGenetationAuthorized. Earlier captions stay in textControllerList until
				// they report finished.
				if(processingSubTutorialItem.state == TutorialItem.State.Waiting) {
					processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
					currentTextController = TutorialExtensionGuideBattleTextObjectController.Create
					(BlSingleton<GuideDataTable>.Instance.Get((string)processingSubTutorialItem.additionalData[0]));
			
					textControllerList.Add(currentTextController);
				}
				else if(processingSubTutorialItem.state == TutorialItem.State.Processing &&
				        currentTextController.nextTextGenetationAuthorized) {
					processingSubTutorialItem = null;
				}
			break;

			case TutorialIdentifier.GuideBattle_NextWave:
				// Waits until every caption has been released before starting the new-level
				// animation for the current tier.
				if(processingSubTutorialItem.state == TutorialItem.State.Waiting) {
					if(textControllerList.Count == 0) {
						processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
                        TZSceneHelper.Scene().backgroundManager.ShowNewLevelAnimation((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
					}
				}
                else {
					if(battleTutorialItem.state != TutorialItem.State.Finished)
					{
						// Finishes once the background reports ShowNewLevelAnimationOpen. The
						// parent item is then marked Finished so this block runs only once, and
						// the hidden UI is restored.
						if(TZSceneHelper.Scene().backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen) 
                        {                        
                            processingSubTutorialItem.State_Set(TutorialItem.State.Finished);
                            processingSubTutorialItem = null;
                            battleTutorialItem.State_Set(TutorialItem.State.Finished);
                            GUIComponent_Show();

                            TZAnalyticsManager.LogStageReady();
                            BlSingleton<ApplicationStatusController>.Instance.socialController.RefreshSocialButton();
                        }
					}
				}
			break;
			}
		}

		// Texts
		for(int i = 0; i < textControllerList.Count; ++i) {
			TutorialExtensionGuideBattleTextObjectController controller = textControllerList[i];
			
			if(controller.finished) {
				controller.Release();
				textControllerList.RemoveAt(i);
				--i;
			}
		}
	}
	
	string[] GUIComponent_Top_NameList(){
		string[] nameList = new string[]{
			"UI_Coin", "UI_Gold", "ZombieWaveInfo"
		};
		
		return nameList;
	}
	
	string[] GUIComponent_Bottom_NameList(){
		string[] nameList = new string[]{
			"InfoBottomBackground", "InfoBottomTapDamage", "InfoBottomCDPS", "IconBackground", "GMB"
		};
		
		return nameList;
	}
	
	/// <summary>
	/// The loops run from Length - 1 down to 0. GameObject.Find is called on each name, so every
	/// listed object must exist in the scene. Top items move up by Screen.height and bottom items
	/// move down. guiComponentMoved stops Update from shifting them again.
	/// </summary>
	void GUIComponent_Hide(){
		string[] topNameList = GUIComponent_Top_NameList();
		string[] bottomNameList = GUIComponent_Bottom_NameList();
		
		for(int i = topNameList.Length; --i != -1;) {
			GameObject.Find(topNameList[i]).transform.localPosition =
				GameObject.Find(topNameList[i]).transform.localPosition.MoveY(Screen.height);
		}
			
		for(int i = bottomNameList.Length; --i != -1;) {
			GameObject.Find(bottomNameList[i]).transform.localPosition =
				GameObject.Find(bottomNameList[i]).transform.localPosition.MoveY(-Screen.height);
		}
		
		guiComponentMoved = true;
	}
	
	/// <summary>
	/// Undoes GUIComponent_Hide by applying the opposite offsets to the same names. Calling it when
	/// the UI is not hidden would move the UI off screen.
	/// </summary>
	void GUIComponent_Show(){
		string[] topNameList = GUIComponent_Top_NameList();
		string[] bottomNameList = GUIComponent_Bottom_NameList();
		
		for(int i = topNameList.Length; --i != -1;) {
			GameObject.Find(topNameList[i]).transform.localPosition =
				GameObject.Find(topNameList[i]).transform.localPosition.MoveY(-Screen.height);
		}
		
		for(int i = bottomNameList.Length; --i != -1;) {
			GameObject.Find(bottomNameList[i]).transform.localPosition =
				GameObject.Find(bottomNameList[i]).transform.localPosition.MoveY(Screen.height);
		}

		BlSingleton<ApplicationStatusController>.Instance.socialController.RefreshSocialButton();
	}
}
