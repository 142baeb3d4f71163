/*
 * Sets up a one-step tutorial that closes the sub-menu and shows a popup on entering the wave its
 * EnterWave arguments give, then waits for the popup to be closed. The finger stays off-screen
 * with no rotation.
 */
using UnityEngine;

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success () : base (TutorialIdentifier.Guide_Battle_Boss_Success)
	{}

	protected override void SubStep_Initialize()
	{
		TutorialSubStep tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Success);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.EnterWave, new object[]{GameSaveDataStage.BossState.Normal, 1, 6});
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.BossSuccessStep1,
			"ntu006",
			"ntu021",
			"bat007"
		});
		
		// No CompleteTutorial result is added here, unlike the retry units.
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, null);
	}
 
	protected override Vector2 FingerControllerPosition()
	{
		return BlVector2Helper.Create (-10000.0f, -10000.0f);
	}

	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}

	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex () + 1000;
	}
}
