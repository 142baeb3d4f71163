/*
 * Keeps the list of every tutorial item and answers queries on it by identifier: whether an item
 * is finished or processing, and what state it is in. Lookups scan the list in order, so with
 * duplicate identifiers the first match wins. Reset clears the list and tells two guide singletons
 * to prepare a reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : BlSingleton<TutorialManager>
{
	// Resources
	public SceneLoadingManagerResourcesForTutorial resources;
	
	// Local Value
	[HideInInspector] public bool active;
	[HideInInspector] public List<TutorialItem> totalTutorialItemList = new List<TutorialItem>();
	
	// Initialize
	public void Initialize(SceneLoadingManagerResourcesForTutorial resources)
	{
		this.resources = resources;
	}
	
	// Awake
	void Awake()
	{
		active = true;
	}
	
	// Update
	void Update()
	{
	}
	
	// Finished
	public bool Finished(TutorialIdentifier tutorialIdentifier)
	{
		// An identifier that is not in the list gives false here, while GetState reports the same
		// case as Finished.
		for (int i = 0, size = totalTutorialItemList.Count; i < size; ++i)
		{
			if (totalTutorialItemList[i].tutorialIdentifier == tutorialIdentifier)
			{
				if (totalTutorialItemList[i].state == TutorialItem.State.Finished)
				{
					return true;
				}
				// The search stops at the first matching identifier, even when that match is not
				// finished.
				return false;
			}
		}
		return false;
	}
	
	// Activated
	public bool Activated()
	{
		// True as soon as any item is Processing; items that are Waiting or Finished do not count.
		for (int i = 0; i < totalTutorialItemList.Count; ++i)
		{
			TutorialItem item = totalTutorialItemList[i];
			if (item.state == TutorialItem.State.Processing)
			{
				return true;
			}
		}
		return false;
	}
	
	// ActiveTutorialItem
	public List<TutorialItem> ActiveTutorialItem()
	{
		List<TutorialItem> list = new List<TutorialItem>();
		for (int i = 0; i < totalTutorialItemList.Count; ++i)
		{
			TutorialItem item = totalTutorialItemList[i];
			if (item.state == TutorialItem.State.Processing)
			{
				list.Add(item);
			}
		}
		return list;
	}
	
	// GetTutorialItem
	public TutorialItem GetTutorialItem(TutorialIdentifier tutorialIdentifier)
	{
		for (int i = 0; i < totalTutorialItemList.Count; ++i)
		{
			TutorialItem item = totalTutorialItemList[i];
			if (item.tutorialIdentifier == tutorialIdentifier)
			{
				return item;
			}
		}
		return null;
	}
	
	// GetState
	public TutorialItem.State GetState(TutorialIdentifier tutorialIdentifier)
	{
		TutorialItem item = GetTutorialItem(tutorialIdentifier);
		if (item == null)
		{
			// A missing item reads as Finished, so callers treat unknown tutorials as already
			// done.
			return TutorialItem.State.Finished;
		}
		return item.state;
	}
	
	// SetState
	public void SetState(TutorialIdentifier tutorialIdentifier, TutorialItem.State newState)
	{
		TutorialItem item = GetTutorialItem(tutorialIdentifier);
		if (item != null)
		{
			// This goes through State_Set, so setting Finished also records completion in the save
			// data.
			item.State_Set(newState);
		}
	}
	
	// Reset
	public void Reset()
	{
		// Local Value
		active = true;
		// Clearing the list drops every item, so Finished returns false and GetState returns
		// Finished until items are added again.
		totalTutorialItemList.Clear();
		
		// etc
		BlSingleton<TutorialExtensionGuideBattle>.Instance.PrepareReset();
		BlSingleton<TutorialExtensionGuideEtc>.Instance.PrepareReset();
	}
}
