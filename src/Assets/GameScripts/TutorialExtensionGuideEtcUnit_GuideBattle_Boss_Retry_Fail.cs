/*
 * Sets up a one-step tutorial shown when the boss is failed after Guide_Battle_Boss_Retry is
 * complete. It closes the sub-menu, shows a popup, marks Guide_Battle_Boss_Retry_Success complete
 * and waits for the popup to close. The finger is kept far off-screen.
 */
using UnityEngine;

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail () : base (TutorialIdentifier.Guide_Battle_Boss_Retry_Fail)
	{}

	protected override void SubStep_Initialize()
	{
		TutorialSubStep tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry_Fail);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.CompleteTutorial, new object[]{TutorialIdentifier.Guide_Battle_Boss_Retry});
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.BossFailed, null);
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.BossRetryFailStep1,
			"ntu007",
			"ntu024",
			"bat007"
		});
		// Marks the paired success tutorial complete, as the success unit does in return for this
		// one.
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, new object[]{TutorialIdentifier.Guide_Battle_Boss_Retry_Success});
		
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, null);
	}
 
	protected override Vector2 FingerControllerPosition()
	{
		return BlVector2Helper.Create (-10000.0f, -10000.0f);
	}

	protected override float FingerSpriteRotationAngle()
	{
		return 180.0f;
	}

	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex () + 1000;
	}
}
