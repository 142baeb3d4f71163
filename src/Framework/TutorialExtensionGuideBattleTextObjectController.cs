/*
 * Drives one rising guide text: Create builds a GameObject with a canvas text sized to the screen
 * at the guide's start position, and Update lifts it each frame by the guide's moveSpeed plus
 * accel while fading it in and out. The owning guide reads nextTextGenetationAuthorized to spawn
 * the next text and finished to call Release.
 */
using UnityEngine;

public class TutorialExtensionGuideBattleTextObjectController : MonoBehaviour {
	public BlCanvasTextController textController;
	public bool finished;
	public bool nextTextGenetationAuthorized;
	
	private bool released;

	public Color textColor;
	public Color outlineColor;
	public int fontSize;

	public void Release() {
		textController.Release();
		textController = null;
		Destroy(gameObject);
		
		// Destroy takes effect at the end of the frame, so this flag keeps Update from using the
		// nulled textController in the meantime.
		released = true;
	}
	
	public static TutorialExtensionGuideBattleTextObjectController Create(string data) {
		return new GameObject().AddComponent<TutorialExtensionGuideBattleTextObjectController>().Initialize
		(data, BlSingleton<TutorialExtensionGuideBattle>.Instance.textMoveBeginPosition);
	}
	
	TutorialExtensionGuideBattleTextObjectController Initialize(string data, Vector2 centerPosition) {
		textController = BlCanvasTextController.Create();
		textController.SetFont(BlSingleton<TutorialManager>.Instance.resources.fontForTutorial);
		textController.text.alignment = TextAnchor.MiddleCenter;
		
		// Example: a 1080-wide screen gives 1080 / 26 × 2.4 ≈ 99.7, truncated to 99.
		fontSize = (int)(Screen.width / 26.0f * 2.4f);
			
		TutorialExtensionGuideBattle tmp = BlSingleton<TutorialExtensionGuideBattle>.Instance;
		textColor = tmp.textColor;
		outlineColor = tmp.outlineColor;
		centerPosition = tmp.textMoveBeginPosition;
		textController.SetText(data);
		textController.SetFontSize(fontSize);
		// The box is 80% of screen width and four font sizes tall.
		textController.SetRect(centerPosition, BlVector2Helper.Create(Screen.width * 0.8f, fontSize * 4.0f));
		textController.SetColor(textColor.r, textColor.g, textColor.b, textColor.a);
		textController.AddOutline(outlineColor, BlVector2Helper.Create(0.0f, 0.0f));
		
		return this;
	}
	
	void Update () {
		if(released) {
			return;
		}
		if(finished) {
			return;
		}
		
		textController.SetFontSize(fontSize);
		textController.SetPosition(textController.GetPosition().MoveY((BlSingleton<TutorialExtensionGuideBattle>.Instance.moveSpeed +
		                                                               BlSingleton<TutorialExtensionGuideBattle>.Instance.accel) * Time.deltaTime));
		float beginCenterY = BlSingleton<TutorialExtensionGuideBattle>.Instance.textMoveBeginPosition.y;
		float finishCenterY = Screen.height * 0.8f;
		float distance = finishCenterY - beginCenterY;
		float curCenterY = textController.GetPosition().y;
		float curAlpha = 1.0f;
		// Example: a begin y of 400 on a 1920-high screen gives a finish of 1536 and a distance of
		// 1136; alpha rises from 0 to 1 between 400 and 740.8, stays at 1, then falls from 1 at
		// 1081.6 to 0 at 1536, so y 570.4 gives 0.5.
		float curCenterThresholdForIncrease = beginCenterY + distance * BlSingleton<TutorialExtensionGuideBattle>.Instance.startIncreaseAlpha;
		float curCenterThresholdForDecrease = beginCenterY + distance * BlSingleton<TutorialExtensionGuideBattle>.Instance.startDecreaseAlpha;

		if(curCenterY <= curCenterThresholdForIncrease ) {
			curAlpha = 1.0f - ((curCenterThresholdForIncrease - curCenterY) / ( curCenterThresholdForIncrease - beginCenterY ));
		}

		if(curCenterY >= curCenterThresholdForDecrease) {
			curAlpha = (finishCenterY - curCenterY) / ( finishCenterY - curCenterThresholdForDecrease );
		}
		textController.SetOpacity(curAlpha);

		// At 70% of the height (1344 of 1920) the guide may start the next text; at full height
		// this text is finished.
		if(textController.GetPosition().y >= Screen.height * 0.7f) {
			nextTextGenetationAuthorized = true;
		}
		if(textController.GetPosition().y >= Screen.height) {
			finished = true;
		}
	}
}
