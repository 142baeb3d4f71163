/*
 * Sets up a two-step battle tutorial around Jason's hero skill. Step one waits for a wave entry
 * and for all zombies to be generated. It then closes the sub-menu, shows a popup and waits for
 * Jason's skill to be activated. Its pre-effect disables Jason's skill cursor from the first
 * Waiting pass until the step's condition holds. Step two starts when the skill effect ends; it
 * shows a second popup, completes this tutorial and waits for the popup to close.
 */
using UnityEngine;

public class TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill () : base (TutorialIdentifier.GuideBattle_AmySkill)
	{}

	protected override void SubStep_Initialize()
	{
		// When ConvertFromVer1ToVer3 was registered and the player already has any awakening, a
		// tier above 1 or a wave above 2, no sub-steps are added, so the base finishes the
		// tutorial on its first update.
		if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists (TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3)) {
			if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
			    BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 ||
			    BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 2) {
				return;
			}
		}

		TutorialSubStep tutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideBattle_AmySkill);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.EnterWave, new object[]{GameSaveDataStage.BossState.Normal, 1, 2});
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.AllZombiesGenerated, null);

		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.SurvivorsSkillStep1,
			"ntu002",
			"ntu011"
		});

		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ActivateHeroSkill, new object[]{HeroScriptData.Identifier.Jason});
		tutorialSubStep.preEffect.AddPreEffect (TutorialSubStepPreEffect.Type.DisableSkillCursor, new object[]{HeroScriptData.Identifier.Jason});

		tutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideBattle_AmySkill);
		this.subStepList.Add(tutorialSubStep);
		tutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.EndOfSkillEffect, new object[]{HeroScriptData.Identifier.Jason});
		
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup, new object[]{
			TutorialPopupManager.Type.SurvivorsSkillStep2,
			"ntu002",
			"ntu012",
			"bat007"
		});
		tutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, new object[]{TutorialIdentifier.GuideBattle_AmySkill});
		tutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup, new object[0]);
	}
 
	protected override Vector2 FingerControllerPosition()
	{
		if (this.subStepCurrentIndex == 0) {
			HeroController heroController = TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Jason);
			// Points at Jason's screen position, moved along x by one finger sprite width.
			return heroController.PositionInMainCamera ().ToVector2 ().ToScreenCoordinatePosition ().MoveX (TutorialExtensionGuideFingerController.SpriteSize().x);
		} else {
			// Every other step parks the finger far outside the visible area.
			return BlVector2Helper.Create (-100000.0f, -100000.0f);
		}
	}

	protected override float FingerSpriteRotationAngle()
	{
		return -90.0f;
	}

	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.GetSiblingIndex() + 1000;
	}
}
