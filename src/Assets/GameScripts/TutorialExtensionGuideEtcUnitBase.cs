/*
 * Drives one tutorial through an ordered list of sub-steps, advanced by OnUpdate, while the shared
 * TutorialManager holds the tutorial's state. Subclasses fill subStepList in SubStep_Initialize
 * and say where and how a pointing finger is drawn. On the first Waiting pass every sub-step's
 * pre-effect is activated and the index starts at 0. When the current step's condition holds, its
 * results run, its pre-effect ends, the state becomes Processing and a finger is created. Once a
 * valid user action is entered, the popup closes, the state returns to Waiting and the index moves
 * on; past the last step the tutorial is set Finished.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialExtensionGuideEtcUnitBase
{
	private TutorialIdentifier identifier;
	protected TutorialExtensionGuideFingerController fingerController;

	/// <summary>
	/// -1 means no sub-step has started yet; the first Waiting pass sets it to 0.
	/// </summary>
	public int subStepCurrentIndex { get; private set; }

	protected List<TutorialSubStep> subStepList = new List<TutorialSubStep>();

	public TutorialExtensionGuideEtcUnitBase (TutorialIdentifier identifier)
	{
		this.identifier = identifier;
		// Runs inside the base constructor, before any derived constructor body, so overrides may
		// only use what is already set at that point.
		this.SubStep_Initialize();
		this.subStepCurrentIndex = -1;
	}

	protected abstract Vector2 FingerControllerPosition();
	protected abstract float FingerSpriteRotationAngle();
	protected abstract int FingerSpriteSiblingOrderInCanvas();

	protected virtual void UpdateFingerPosition()
	{}

	protected virtual void SubStep_Initialize()
	{}

	public void Release ()
	{
		if (this.fingerController != null) {
			this.fingerController.Release ();
			this.fingerController = null;
		}
	}
	
	public bool UserActionValid(TutorialSubStepUserAction.Type type, params object[] values)
	{
		// On a match UpdateState runs at once, so the step can advance without waiting for the
		// next OnUpdate.
		if (this.subStepList[this.subStepCurrentIndex].userAction.Valid(type, values)) {
			this.UpdateState();
			return true;
		} else {
			return false;
		}
	}

	public bool PreEffectValid(TutorialSubStepPreEffect.Type type, params object[] values)
	{
		int count = this.subStepList.Count;
		for (int i = 0; i < count; i++) {
			if (this.subStepList[i].preEffect.Activated(type)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the values from the first sub-step in list order whose pre-effect of this type is
	/// valid, or returns null.
	/// </summary>
	public object[] PreEffectValues(TutorialSubStepPreEffect.Type type)
	{
		int count = this.subStepList.Count;
		for (int i = 0; i < count; i++) {
			if (this.subStepList[i].preEffect.Valid(type)) {
				return this.subStepList[i].preEffect.Values(type);
			}
		}
		return null;
	}

	public void OnUpdate()
	{
		this.UpdateState();
	}

	private void UpdateState()
	{
		switch (this.State()) {
		case TutorialItem.State.Finished:
			break;
		case TutorialItem.State.Waiting:
			if (this.subStepList.Count == 0) {
				BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
			} else if (this.subStepCurrentIndex >= this.subStepList.Count) {
				BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);

				if (this.fingerController != null) {
					this.fingerController.Release ();
					this.fingerController = null;
				}
			} else {
				if (this.subStepCurrentIndex < 0) {
					int count = this.subStepList.Count;
					for (int i = 0; i < count; i++) {
						this.subStepList[i].preEffect.Activate();
					}
					this.subStepCurrentIndex = 0;
				}
				TutorialSubStep tutorialSubStep = this.subStepList[this.subStepCurrentIndex];
				if (tutorialSubStep.condition.Fulfills()) {
					tutorialSubStep.result.Activate();
					tutorialSubStep.preEffect.Deactivate();
					BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Processing);

					// Built after the switch to Processing, so the overrides see the index of the
					// step now showing.
					this.fingerController = TutorialExtensionGuideFingerController.Create(this.FingerControllerPosition (), this.FingerSpriteRotationAngle (), this.FingerSpriteSiblingOrderInCanvas ());
				}

				break;
			}
			break;
		case TutorialItem.State.Processing:
			this.subStepList[this.subStepCurrentIndex].userAction.OnUpdate();

			if (this.fingerController != null) {
				this.UpdateFingerPosition();
			}

			TutorialSubStep tutorialSubStep2 = this.subStepList[this.subStepCurrentIndex];
			if (tutorialSubStep2.userAction.EnteredValiedUserAction()) {
				BlSingleton<TutorialPopupManager>.Instance.ClosePopup();
				BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Waiting);
				this.subStepCurrentIndex++;

				this.fingerController.Release ();
				this.fingerController = null;
			}
			break;
		}
	}

	public TutorialItem.State State()
	{
		return BlSingleton<TutorialManager>.Instance.GetState(this.identifier);
	}
}
