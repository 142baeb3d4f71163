/*
 * Holds one tutorial step as a small state machine: Waiting, then Processing, then Finished. Each
 * OnUpdate call checks the begin conditions or the finish conditions and moves the item forward.
 * An item can hold sub-items, which it walks through by index with PrepareNextSubItem. Only
 * State_Set records completion in the save data; the state changes made inside this class do not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialItem
{
	// State
	public enum State
	{
		Waiting,
		Processing,
		Finished,
	}
	
	// Common Variables
	public State state       { get; private set; }
	
	// Proc writable variable
	public TutorialIdentifier tutorialIdentifier;
	public object[] additionalData;
	public List<TutorialItem> subTutorialItemList = new List<TutorialItem>();
	public List<TutorialCondition> conditionListForBegin   = new List<TutorialCondition>();
	public List<TutorialCondition> conditionListForFinish  = new List<TutorialCondition>();
	public int currentProcessingSubItemIndex { get; private set; }
	
	// Constructor
	public TutorialItem(TutorialIdentifier tutorialIdentifier, params object[] additionalData)
	{
		this.tutorialIdentifier = tutorialIdentifier;
		this.additionalData = additionalData;
		this.state = State.Waiting;
		// -1 means no sub-item has started yet, so the first PrepareNextSubItem call moves to
		// index 0.
		this.currentProcessingSubItemIndex = -1;
	}
	
	// AddSubTutorialItem
	public void AddSubTutorialItem(TutorialItem childItem)
	{
		subTutorialItemList.Add(childItem);
	}
	
	// OnUpdate
	public void OnUpdate()
	{
		// OnUpdate never moves an item out of Finished, so that state is final unless State_Set
		// changes it.
		switch (state)
		{
		case State.Waiting:
			if (Ready() == true)
			{
				state = State.Processing;
			}
			break;
		case State.Processing:
			if (Finished() == true)
			{
				state = State.Finished;
			}
			break;
		}
	}
	
	// CurrentProcessingSubItemIdentifier
	public TutorialIdentifier CurrentProcessingSubItemIdentifier()
	{
		TutorialItem currentProcessingSubItem = CurrentProcessingSubItem();
		if (currentProcessingSubItem == null)
		{
			return TutorialIdentifier.None;
		}
		return currentProcessingSubItem.tutorialIdentifier;
	}
	
	// PrepareNextSubItem
	public void PrepareNextSubItem()
	{
		// 현재 Sub Tutorial Item을 끝냄.
		TutorialItem currentProcessingSubItem = CurrentProcessingSubItem();
		// On the first call the index is -1, so nothing is closed. For example, with two sub-items
		// the index goes -1, 0, 1, 2, and at 2 the whole item finishes.
		if (currentProcessingSubItem != null && currentProcessingSubItemIndex >= 0)
		{
			// This sets the field directly rather than through State_Set, so the sub-item's
			// completion is not written to the save data here.
			currentProcessingSubItem.state = State.Finished;
		}
		currentProcessingSubItemIndex += 1;
		
		// 만약 다음이 다 완료되었다면 튜토리얼을 종료시킴.
		if (currentProcessingSubItemIndex >= subTutorialItemList.Count)
		{
			state = State.Finished;
		}
	}
	
	// CurrentProcessingSubItem
	public TutorialItem CurrentProcessingSubItem()
	{
		if (currentProcessingSubItemIndex < 0 || currentProcessingSubItemIndex >= subTutorialItemList.Count)
		{
			return null;
		}
		return subTutorialItemList[currentProcessingSubItemIndex];
	}
	
	// Ready
	bool Ready()
	{
		// An empty begin list counts as ready, so such an item starts processing on its first
		// update.
		for (int i = 0, size = conditionListForBegin.Count; i < size; ++i)
		{
			if (conditionListForBegin[i].Fulfilled() == false)
			{
				return false;
			}
		}
		return true;
	}
	
	// Finished
	bool Finished()
	{
		for (int i = 0, size = conditionListForFinish.Count; i < size; ++i)
		{
			if (conditionListForFinish[i].Fulfilled() == false)
			{
				return false;
			}
		}
		// Sub-items are judged by their own finish conditions and their sub-items, not by their
		// state field.
		for (int i = 0, size = subTutorialItemList.Count; i < size; ++i)
		{
			if (subTutorialItemList[i].Finished() == false)
			{
				return false;
			}
		}
		return true;
	}
	
	// State_Set
	public void State_Set(State newState)
	{
		state = newState;
		if (newState == State.Finished)
		{
			// Completion is saved only on this path, whenever Finished is passed in.
			BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(tutorialIdentifier, true);
		}
	}
}
