/*
 * Sets up a four-step boss retry tutorial. Step one follows a boss failure: it closes the
 * sub-menu, shows a popup, hides the retry button and marks Guide_Battle_Boss_Success complete,
 * then waits for the popup to close. Step two needs the boss flee state over 2 continuous waves
 * and repeats the popup-and-hide pattern. Step three adds no condition; it shows the retry button,
 * stops battle updates and waits for the button to be pressed. Step four turns battle updates back
 * on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry () : base (TutorialIdentifier.Guide_Battle_Boss_Retry)
	{}

	protected override void SubStep_Initialize()
	{
		TutorialSubStep tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.BossFailed, null);
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.BossRetryStep1,
			"ntu007",
			"ntu022",
			"bat007"
		});
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.HideRetryButton, null);
		// Completes a different tutorial from this one.
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, new object[]{TutorialIdentifier.Guide_Battle_Boss_Success});
		
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, null);

		tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.BossFleeStateContinuousWaveCount, new object[]{2});
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.BossRetryStep2,
			"ntu008",
			"ntu023",
			"bat007"
		});
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.HideRetryButton, null);
		
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, null);

		tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry);
		this.subStepList.Add(tutorialSubStep);
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.ShowRetryButton, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.SetBattleUpdate, new object[]{false});

		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.Battle_Select_RetryButton, null);

		tutorialSubStep = new TutorialSubStep(TutorialIdentifier.Guide_Battle_Boss_Retry);
		this.subStepList.Add(tutorialSubStep);
		
		// Re-enables the battle updates that step three stopped.
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.SetBattleUpdate, new object[]{true});
	}
 
	protected override Vector2 FingerControllerPosition()
	{
		if (this.subStepCurrentIndex == 2) {
			// The finger points at the retry button only on step three (index 2), the step that
			// waits for its press, and sits one sprite height below the button.
			GameObject bossRetryButton = TZSceneHelper.Scene ().GetZombieHealthBarController ().rectTransform.FindChild ("BossRetryButton").gameObject;
			return bossRetryButton.GetComponent<Image> ().transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * -1.0f);
		} else {
			return BlVector2Helper.Create (-10000.0f, -10000.0f);
		}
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
