/*
 * Decides whether a tutorial item may begin or finish. Fulfilled checks, by condition type,
 * whether another item is finished in the tutorial manager, whether enough time has passed, or
 * whether a flag was set from outside. Elapsed time grows only while OnUpdate is called each
 * frame.
 */
using UnityEngine;
using System;

public class TutorialCondition
{
	// Type
	public enum Type
	{
		None = 0,
		FinishOtherItem,
		FinishPreviousItem,
		CheckPlayTime,
		SetManual,
	}
	
	// Common Properties
	public TutorialItem owner;
	public Type type;
	public object[] conditionAdditionalValueArray;
	float currentPlayTime;
	
	// HACK: 1회성으로 별도의 인터페이스 열어둠.
	public bool fulfilledForManualSet;
	
	// Constructor
	public TutorialCondition(TutorialItem owner, Type type, params object[] conditionAdditionalValueArray)
	{
		// Common Properties
		this.owner = owner;
		this.type = type;
		this.conditionAdditionalValueArray = conditionAdditionalValueArray;
		this.currentPlayTime = 0.0f;
	}
	
	// OnUpdate
	public void OnUpdate()
	{
		currentPlayTime += Time.deltaTime;
	}
	
	// Fulfilled
	public bool Fulfilled()
	{
		switch (type)
		{
		case Type.None:
			return true;
		case Type.FinishOtherItem:
			// The cast unboxes the first extra value, so it must have been passed as a boxed int
			// or the cast throws.
			return BlSingleton<TutorialManager>.Instance.Finished((TutorialIdentifier)(int)conditionAdditionalValueArray[0]);
		case Type.FinishPreviousItem:
			// Relies on identifiers being numbered in sequence, so item 7 waits on item 6.
			return BlSingleton<TutorialManager>.Instance.Finished((TutorialIdentifier)(owner.tutorialIdentifier-1));
		case Type.CheckPlayTime:
			// Unboxing needs a boxed float here: passing 3 or 3.0 instead of 3f throws
			// InvalidCastException.
			if (currentPlayTime >= (float)conditionAdditionalValueArray[0])
			{
				return true;
			}
			break;
		case Type.SetManual:
			return fulfilledForManualSet;
		}
		
		return false;
	}
}
