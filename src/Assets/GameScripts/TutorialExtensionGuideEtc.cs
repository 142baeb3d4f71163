/*
 * Keeps one guide unit for each listed guide tutorial that the save data does not mark complete,
 * and registers a matching TutorialItem with TutorialManager for each. Update advances every unit
 * each frame, but only while the manager is active and the loaded scene is "ScenePlay". Once every
 * unit reports Finished, Update switches the manager off. PrepareReset defers a rebuild: the next
 * qualifying frame is skipped, and the one after it rebuilds the list before advancing. The query
 * methods let the units approve user actions and supply pre-effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialExtensionGuideEtc : BlSingleton<TutorialExtensionGuideEtc>
{
	/// <summary>
	/// Only consumed inside Update after the active and scene checks, so it skips one qualifying
	/// frame, not one rendered frame.
	/// </summary>
	public bool skipFrame;
	public bool resetOnUpdate;

	/// <summary>
	/// The order of entries follows the order of checks in Reset, which decides which unit wins in
	/// PreEffectValid and PreEffectValues.
	/// </summary>
	private List<TutorialExtensionGuideEtcUnitBase> tutorialList = new List<TutorialExtensionGuideEtcUnitBase>();

	void Awake()
	{
		// Builds the list as soon as the singleton is created, so queries work before the first
		// Update.
		this.Reset();
	}
 
	public void PrepareReset()
	{
		this.skipFrame = true;
		this.resetOnUpdate = true;
	}

	/// <summary>
	/// Releases every existing unit before clearing, then rebuilds from save data.
	/// TutorialManager's list is not cleared here, so each call appends a new TutorialItem for
	/// every incomplete identifier.
	/// </summary>
	private void Reset()
	{
		int count = this.tutorialList.Count;
		for (int i = 0; i < count; i++)
		{
			this.tutorialList[i].Release();
		}
		this.tutorialList.Clear();
		// Identifiers already complete in save data get neither a TutorialItem nor a unit.
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideGNB_SURVIVORS, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle_AmySkill))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideBattle_AmySkill, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_GoldMine))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideGNB_GoldMine, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_Lab))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideGNB_Lab, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideGNB_Lab());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle_RetryButton))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideBattle_RetryButton, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS_Levelup))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideGNB_SURVIVORS_Levelup, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_ItemShop))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.GuideGNB_ItemShop, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.Guide_Battle_Boss))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.Guide_Battle_Boss, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_Boss());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.Guide_Battle_Boss_Success))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.Guide_Battle_Boss_Success, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.Guide_Battle_Boss_Retry))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.Guide_Battle_Boss_Retry, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.Guide_Battle_Boss_Retry_Success))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.Guide_Battle_Boss_Retry_Success, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success());
		}
		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.Guide_Battle_Boss_Retry_Fail))
		{
			BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(new TutorialItem(TutorialIdentifier.Guide_Battle_Boss_Retry_Fail, new object[0]));
			this.tutorialList.Add(new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail());
		}
	}

	void Update()
	{
		if (!BlSingleton<TutorialManager>.Instance.active)
		{
			return;
		}
		if (Application.loadedLevelName != "ScenePlay")
		{
			return;
		}
		// Combined with PrepareReset, the rebuild waits until the second qualifying frame after
		// the request.
		if (this.skipFrame)
		{
			this.skipFrame = false;
			return;
		}
		if (this.resetOnUpdate)
		{
			// Runs before the loop below, so freshly built units get their first OnUpdate in this
			// same frame.
			this.Reset();
			this.resetOnUpdate = false;
		}
		// Stays true on an empty list, so the manager is deactivated at once. With three units
		// where two are Finished and one is Processing, the result is false and the manager stays
		// active.
		bool flag = true;
		int count = this.tutorialList.Count;
		for (int i = 0; i < count; i++)
		{
			TutorialExtensionGuideEtcUnitBase tutorialExtensionGuideEtcUnitBase = this.tutorialList[i];
			tutorialExtensionGuideEtcUnitBase.OnUpdate();
			if (tutorialExtensionGuideEtcUnitBase.State() != TutorialItem.State.Finished)
			{
				flag = false;
			}
		}
		if (flag)
		{
			// Setting active to false makes every later Update return at the first check, until
			// something outside this class turns the manager back on.
			BlSingleton<TutorialManager>.Instance.active = false;
		}
	}
 
	/// <summary>
	/// Has no effect; the list is built by Awake and Reset.
	/// </summary>
	public void WakeUp()
	{
	}
 
	/// <summary>
	/// Acts as a veto: only units in the Processing state are asked, and any single refusal returns
	/// false. An empty list, or a list with no Processing unit, returns true.
	/// </summary>
	public bool UserActionValid(TutorialSubStepUserAction.Type type, params object[] values)
	{
		int count = this.tutorialList.Count;
		int i = 0;
		while (i < count)
		{
			TutorialExtensionGuideEtcUnitBase tutorialExtensionGuideEtcUnitBase = this.tutorialList[i];
			if (tutorialExtensionGuideEtcUnitBase.State() != TutorialItem.State.Processing || tutorialExtensionGuideEtcUnitBase.UserActionValid(type, values))
			{
				i++;
				continue;
			}
			return false;
		}
		return true;
	}
 
	/// <summary>
	/// The first unit that is not Finished and accepts the type and values returns true. Later
	/// units are not asked, and an empty list returns false.
	/// </summary>
	public bool PreEffectValid(TutorialSubStepPreEffect.Type type, params object[] values)
	{
		int count = this.tutorialList.Count;
		for (int i = 0; i < count; i++)
		{
			TutorialExtensionGuideEtcUnitBase tutorialExtensionGuideEtcUnitBase = this.tutorialList[i];
			if (tutorialExtensionGuideEtcUnitBase.State() != TutorialItem.State.Finished && tutorialExtensionGuideEtcUnitBase.PreEffectValid(type, values))
			{
				return true;
			}
		}
		return false;
	}
 
	/// <summary>
	/// Picks a unit by calling PreEffectValid with no values, so the chosen unit must accept the
	/// type without arguments. Returns null when no unfinished unit accepts.
	/// </summary>
	public object[] PreEffectValues(TutorialSubStepPreEffect.Type type)
	{
		int count = this.tutorialList.Count;
		for (int i = 0; i < count; i++)
		{
			TutorialExtensionGuideEtcUnitBase tutorialExtensionGuideEtcUnitBase = this.tutorialList[i];
			if (tutorialExtensionGuideEtcUnitBase.State() != TutorialItem.State.Finished && tutorialExtensionGuideEtcUnitBase.PreEffectValid(type, new object[0]))
			{
				return tutorialExtensionGuideEtcUnitBase.PreEffectValues(type);
			}
		}
		return null;
	}
}
