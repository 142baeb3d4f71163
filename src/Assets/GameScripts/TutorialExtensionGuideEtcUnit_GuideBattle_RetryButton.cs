/*
 * Adds no sub-steps, so the base sets this tutorial Finished on its first Waiting update; only the
 * finger overrides are given, pointing one sprite height below the boss retry button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton : TutorialExtensionGuideEtcUnitBase
{
	public TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton () : base (TutorialIdentifier.GuideBattle_RetryButton)
	{}
 
	protected override Vector2 FingerControllerPosition()
	{
		GameObject bossRetryButton = TZSceneHelper.Scene ().GetZombieHealthBarController ().rectTransform.FindChild ("BossRetryButton").gameObject;
		return bossRetryButton.GetComponent<Image> ().transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * -1.0f);
	}

	protected override float FingerSpriteRotationAngle()
	{
		return 180.0f;
	}

	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		// Sibling order is just one past the health bar controller's index.
		return TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.GetSiblingIndex () + 1;
	}
}
