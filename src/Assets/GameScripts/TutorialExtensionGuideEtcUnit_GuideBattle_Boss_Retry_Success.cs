/*
 * Mirrors the fail unit for a boss clear. Once Guide_Battle_Boss_Retry is complete and the boss is
 * cleared, it closes the sub-menu, shows a popup, marks Guide_Battle_Boss_Retry_Fail complete and
 * waits for the popup to close. The finger is placed far off-screen, so no pointer is seen.
 */
using UnityEngine;

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success () : base (TutorialIdentifier.Guide_Battle_Boss_Retry_Success)
	{}

	protected override void SubStep_Initialize()
	{
		TutorialSubStep tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry_Success);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.CompleteTutorial, new object[]{TutorialIdentifier.Guide_Battle_Boss_Retry});
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.BossCleared, null);
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.BossRetrySuccessStep1,
			"ntu007",
			"ntu021",
			"bat007"
		});
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, new object[]{TutorialIdentifier.Guide_Battle_Boss_Retry_Fail});
		
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, null);
	}
 
	protected override Vector2 FingerControllerPosition()
	{
		// The same off-screen point is returned whatever the current step.
		return BlVector2Helper.Create (-10000.0f, -10000.0f);
	}

	protected override float FingerSpriteRotationAngle()
	{
		return 180.0f;
	}

	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		// Sibling order is 1000 past the index of the object named GMB.
		return GameObject.Find("GMB").transform.GetSiblingIndex () + 1000;
	}
}
