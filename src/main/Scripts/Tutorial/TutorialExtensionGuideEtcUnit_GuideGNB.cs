/*
 * Hard-codes three-step guided tutorials for the gold mine, item shop, laboratory and
 * survivor-upgrade menus, plus a finger-only guide for the survivor level-up button. Each
 * SubStep_Initialize appends TutorialSubStep objects to the inherited subStepList in order, giving
 * each its conditions, results and expected user action. When a ConvertFromVer1ToVer3 event
 * exists, some units first add no steps for players past a progress check. The inherited
 * subStepCurrentIndex drives the finger overrides: FingerControllerPosition finds the target by
 * walking scene objects by name and caches its Transform, and UpdateFingerPosition re-reads that
 * Transform so the finger follows the button.
 */
using System;
using UnityEngine;

// HACK: 가이드 수정사항보고 서버 구조 없이 하드코딩 했음. 

public class TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine : TutorialExtensionGuideEtcUnitBase
{
	// Etc (내부에 참조용으로 쓰임)
	Transform upgradeButtonTM;
	/// <summary>
	/// upgradeButtonTM is only assigned by FingerControllerPosition at sub-step 1, and
	/// upgradeButtonPos holds the finger point last derived from it; UpdateFingerPosition reads the
	/// Transform, so FingerControllerPosition must run for sub-step 1 before it, or the read hits a
	/// null reference.
	/// </summary>
	Vector2 upgradeButtonPos;
	
	// Constructor
	public TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine()
	: base(TutorialIdentifier.GuideGNB_GoldMine)
	{
	}
	
	// OnInitialize
	protected override void SubStep_Initialize()
	{
		// HACK: 유저 데이터의 이벤트보드로는 튜토리얼에 대해서 판단하기 뭐해서 우선 직접 조건문 작성
		if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
		{
			// Only players carrying the ConvertFromVer1ToVer3 event are checked; they skip this
			// guide if they have awakened at least once, are past tier 10, or are on tier 10
			// beyond wave 1. For example, tier 10 wave 1 with no awakening goes on to build the
			// steps, while tier 10 wave 2 stops here.
			if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 10 ||
                (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 10 && BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1))
			{
				// Returning before any Add leaves this unit with no sub-steps of its own.
				return;
			}
		}
		
		// Sub Step 0
		TutorialSubStep newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
		subStepList.Add(newTutorialSubStep);
		// Sub-step 0 waits for an EnterWave match on the Normal boss state with the values 10 and
		// 1, the same numbers that bound the tier and wave skip check above, and for the
		// scene-change animation to finish.
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.EnterWave,
			GameSaveDataStage.BossState.Normal, 10, 1);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.SceneChangeAnimationFinished, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.DisableGNBSelection, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.GoldMineStep1, "ntu004", "ntu016");
		// Sub-step 0 expects the player to press the MineFactory GNB button;
		// FingerControllerPosition points the finger at the GMB IconMine object for this index.
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.MineFactory);
		
		// Sub Step 1
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.MineFactory);
		// The record is looked up for the level after the current gold level, so a save at
		// gnb_factory_goldLevel 1 reads record 2; its amount and exponent are combined by
		// ExpMarkDataTable.GetValue into the double handed to the GetEnzyme result. The value is
		// computed while the steps are built, not when sub-step 1 starts.
		GNBDataTableFactoryGoldRecord enzymeRecord = BlSingleton<GNBDataTableFactoryGold>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel + 1);
		double requiredEnzyme = BlSingleton<ExpMarkDataTable>.Instance.GetValue(enzymeRecord.requiredEnzymeAmount, (int)enzymeRecord.requiredEnzymeAmountExponent);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.GetEnzyme, requiredEnzyme);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.SubMenu_Upgrade, GMBController.GNBButtonOrder.Heroes);
		
		// Sub Step 2
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
		subStepList.Add(newTutorialSubStep);
		// Sub-step 2 has no condition of its own; the GoldMineStep2 popup receives
		// OnLevelUpCompletePopupClicked as its callback, which closes the MineFactory layer if it
		// is active.
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.GoldMineStep2, "ntu004", "ntu017", "bat007", new UnityEngine.Events.UnityAction(OnLevelUpCompletePopupClicked));
		// This CompleteTutorial result names GuideGNB_GoldMine, the same identifier the laboratory
		// guide's sub-step 0 requires as a CompleteTutorial condition.
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_GoldMine);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup);
	}
	
	// FingerControllerPosition
	protected override Vector2 FingerControllerPosition()
	{
		// Only sub-steps 0 and 1 have a target; any other index returns the fixed point (-10000,
		// -10000).
		switch (subStepCurrentIndex)
		{
		case 0:
			GameObject GMBIconMine = GameObject.Find("GMB").transform.FindChild("IconMine").gameObject;
			// GameObject.Find and FindChild match exact names, so renaming GMB or IconMine makes a
			// lookup return null and the chained call throw. The finger is raised by one
			// finger-sprite height above the icon's world position.
			return GMBIconMine.transform.position.ToVector2().MoveY(TutorialExtensionGuideFingerController.SpriteSize().y*1f);
		case 1:
			GameObject upgradeButton = GameObject.Find("Canvas").transform
				.FindChild("UIMine").FindChild("Mine").FindChild("MineCell").FindChild("LevelUpButton").gameObject;
			// position
			upgradeButtonTM = upgradeButton.transform;
			// Caching the Transform lets UpdateFingerPosition follow the button without searching
			// the hierarchy again.
			FingerPositionUpdate();
			return upgradeButtonPos;
		default:
			return BlVector2Helper.Create(-10000.0f, -10000.0f);
		}
	}
	
	// FingerSpriteRotationAngle
	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}
	
	// FingerSpriteSiblingOrderInCanvas
	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		// The order is taken relative to GMB's current sibling index, one slot after it.
		return GameObject.Find("GMB").transform.GetSiblingIndex() + 1;
	}
	
	// OnLevelUpCompletePopupClicked
	void OnLevelUpCompletePopupClicked()
	{
		// activeSelf checks only the layer's own flag, so Close runs only when that layer object
		// is switched on.
		if (BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.MineFactory).gameObject.activeSelf)
		{
			BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.MineFactory).Close();
		}
	}
	
	// UpdateFingerPosition
	protected override void UpdateFingerPosition()
	{
		// Only sub-step 1 tracks a moving target; other indices do not call UpdatePosition here.
		switch (subStepCurrentIndex)
		{
		case 1:
			FingerPositionUpdate();
			fingerController.UpdatePosition(upgradeButtonPos);
			break;
		}
	}
	
	private void FingerPositionUpdate()
	{
		// Assigning the Vector3 position to a Vector2 drops z. Example: a button at (3, 2) with a
		// finger sprite 0.5 tall gives (3, 2.5).
		upgradeButtonPos = upgradeButtonTM.position;
		upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y*1f;
	}
}

/// <summary>
/// Item shop guide with no skip check; its results disable skill cooldown and the shop scroll in
/// early sub-steps and re-enable both in sub-step 2, so each disable and enable pair must stay
/// together.
/// </summary>
public class TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop : TutorialExtensionGuideEtcUnitBase
{
	// Etc (내부에 참조용으로 쓰임)
	Transform upgradeButtonTM;
	Vector2 upgradeButtonPos;
	
	// Constructor
	public TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop()
	: base(TutorialIdentifier.GuideGNB_ItemShop)
	{
	}
	
	// OnInitialize
	protected override void SubStep_Initialize()
	{
		// Sub Step 0
		TutorialSubStep newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
		subStepList.Add(newTutorialSubStep);
		// Sub-step 0 needs the AmySkill guide completed, Jason's skill in WaitingCoolTime with the
		// remaining cooldown rate argument 0.97, and a NotCompletedTutorial check given the count
		// 2, the word 'or' and the two boss-guide identifiers.
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.GuideBattle_AmySkill);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.SkillRemainingCoolTimeRate, HeroScriptData.Identifier.Jason, 0.97f);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.HeroSkillState, HeroScriptData.Identifier.Jason, HeroSkill.State.WaitingCoolTime);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.NotCompletedTutorial,
			2,
			"or",
			TutorialIdentifier.Guide_Battle_Boss_Success, TutorialIdentifier.Guide_Battle_Boss_Retry);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.ItemShopStep1, "ntu003", "ntu013");
		// One free ResetSkills ticket is granted as a result of this step, before the player is
		// sent to the shop.
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.GetItemFreeTicket,
			ItemShopType.ResetSkills, 1);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.DisableSkillCooldown);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.ItemShop);
		
		// Sub Step 1
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.GNB_Select, GMBController.GNBButtonOrder.ItemShop);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.SetActiveSubMenuShopScroll, false);
		// The scroll offset is one less than the order of the Google-market price record for key
		// 4; an order of 5 gives offset 4.
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.SetSubMenuShopScrollOffset,
			BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, 4).order-1);
		// The expected action is selecting the ResetSkills shop item, the same cell
		// FingerControllerPosition targets for sub-step 1.
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.SelectShopTableItem, ItemShopType.ResetSkills);
		
		// Sub Step 2
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.ItemShopStep2, "ntu003", "ntu014", "bat007");
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.SetActiveSubMenuShopScroll, true);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_ItemShop);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.EnableSkillCooldown);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup);
	}
	
	// FingerControllerPosition
	protected override Vector2 FingerControllerPosition()
	{
		switch (subStepCurrentIndex)
		{
			case 0:
				GameObject GMBIconShop = GameObject.Find("GMB").transform.FindChild("IconShop").gameObject;
				return GMBIconShop.transform.position.ToVector2().MoveY(TutorialExtensionGuideFingerController.SpriteSize().y*1f);
			case 1:
				// The layer is cast to UIItemShopLayer, so the ItemShop layer must be that type or
				// the cast throws; the cell's button Transform comes from the layer rather than a
				// name search.
				UIItemShopLayer itemShopLayer = (UIItemShopLayer)BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.ItemShop);
				upgradeButtonTM = itemShopLayer.GetButtonTransformAboutItemCell(ItemShopType.ResetSkills);
				FingerPositionUpdate();
				return upgradeButtonPos;
			default:
				return BlVector2Helper.Create(-10000.0f, -10000.0f);
		}
	}
	
	// FingerSpriteRotationAngle
	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}
	
	// FingerSpriteSiblingOrderInCanvas
	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex() + 1000;
	}
	
	// UpdateFingerPosition
	protected override void UpdateFingerPosition()
	{
		switch (subStepCurrentIndex)
		{
		case 1:
			FingerPositionUpdate();
			fingerController.UpdatePosition(upgradeButtonPos);
			break;
		}
	}
	
	private void FingerPositionUpdate()
	{
		upgradeButtonPos = upgradeButtonTM.position;
		upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y*1f;
	}
}

/// <summary>
/// Laboratory guide, chained after the gold mine guide and using the same skip check.
/// </summary>
public class TutorialExtensionGuideEtcUnit_GuideGNB_Lab : TutorialExtensionGuideEtcUnitBase
{
	// Etc (내부에 참조용으로 쓰임)
	Transform upgradeButtonTM;
	Vector2 upgradeButtonPos;
	
	// Constructor
	public TutorialExtensionGuideEtcUnit_GuideGNB_Lab()
	: base(TutorialIdentifier.GuideGNB_Lab)
	{
	}
	
	// OnInitialize
	protected override void SubStep_Initialize()
	{
		// HACK: 유저 데이터의 이벤트보드로는 튜토리얼에 대해서 판단하기 뭐해서 우선 직접 조건문 작성
		if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
		{
			if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 10 ||
                (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 10 && BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1))
			{
				return;
			}
		}
		
		// Sub Step 0
		TutorialSubStep newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
		subStepList.Add(newTutorialSubStep);
		// Sub-step 0 starts only after the GuideGNB_GoldMine identifier is complete and the
		// sub-menu is closed.
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_GoldMine);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.SubMenu_Closed, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.LabStep1, "ntu005", "ntu018");
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.Laboratory);
		
		// Sub Step 1
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.Laboratory);
		// The gold amount is read from ZombieResearch level 1 whatever the player's current lab
		// level, unlike the mine guide, which reads the next level.
		GNBDataTableLabRecord goldRecord = BlSingleton<GNBDataTableLab>.Instance.Get(GNBDataTableLab.Type.ZombieResearch, 1);
		double requiredGold = BlSingleton<ExpMarkDataTable>.Instance.GetValue(goldRecord.requiredGoldAmount, (int)goldRecord.requiredGoldAmountExponent);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.GetGold, requiredGold);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.SelectLabUpgradeItem,
			GNBDataTableLab.Type.ZombieResearch);
		
		// Sub Step 2
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.LabStep2, "ntu005", "ntu019", "bat007", new UnityEngine.Events.UnityAction(OnLevelUpCompletePopupClicked));
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_Lab);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup);
	}
	
	// FingerControllerPosition
	protected override Vector2 FingerControllerPosition()
	{
		// An if chain does what the other units' switch does; indices other than 0 and 1 fall
		// through to the final return.
		if (subStepCurrentIndex == 0)
		{
			GameObject GMBIconResearch = GameObject.Find("GMB").transform.FindChild("IconResearch").gameObject;
			return GMBIconResearch.transform.position.ToVector2().MoveY(TutorialExtensionGuideFingerController.SpriteSize().y*1f);
		}
		else if (subStepCurrentIndex == 1)
		{
			// The exact path UILaboratory, LaboratoryCellList, ZombiesCell, Button must exist
			// under Canvas, or FindChild returns null and the chained call throws.
			GameObject upgradeButton = GameObject.Find("Canvas").transform
				.FindChild("UILaboratory").FindChild("LaboratoryCellList").FindChild("ZombiesCell").FindChild("Button").gameObject;
			// position
			upgradeButtonTM = upgradeButton.transform;
			FingerPositionUpdate();
			return upgradeButtonPos;
		}
		return BlVector2Helper.Create(-100000.0f);
	}
	
	// FingerSpriteRotationAngle
	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}
	
	// FingerSpriteSiblingOrderInCanvas
	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex() + 1;
	}
	
	// OnLevelUpCompletePopupClicked
	void OnLevelUpCompletePopupClicked()
	{
		if (BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Laboratory).gameObject.activeSelf)
		{
			BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Laboratory).Close();
		}
	}
	
	// UpdateFingerPosition
	protected override void UpdateFingerPosition()
	{
		switch (subStepCurrentIndex)
		{
		case 1:
			FingerPositionUpdate();
			fingerController.UpdatePosition(upgradeButtonPos);
			break;
		}
	}
	
	private void FingerPositionUpdate()
	{
		upgradeButtonPos = upgradeButtonTM.position;
		upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y*1f;
	}
}

/// <summary>
/// Survivor upgrade guide with its own skip check, focusing Jason in the Heroes layer.
/// </summary>
public class TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS : TutorialExtensionGuideEtcUnitBase
{
	// Etc (내부에 참조용으로 쓰임)
	Transform upgradeButtonTM;
	Vector2 upgradeButtonPos;
	
	// Constructor
	public TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS()
	: base(TutorialIdentifier.GuideGNB_SURVIVORS)
	{
	}
	
	// OnInitialize
	protected override void SubStep_Initialize()
	{
		// HACK: 유저 데이터의 이벤트보드로는 튜토리얼에 대해서 판단하기 뭐해서 우선 직접 조건문 작성
		if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
		{
			// This skip check is stricter: with the event present, any progress past tier 1 or
			// wave 1, any awakening, or Jason at level 2 or more skips it; only tier 1, wave 1,
			// Jason below level 2 and no awakening goes on.
			if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 ||
                BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1 ||
                BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason) >= 2)
			{
				return;
			}
		}
		
		// Sub Step 0
		TutorialSubStep newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_SURVIVORS);
		subStepList.Add(newTutorialSubStep);
		// Sub-step 0 starts once the enzyme amount is over the requirement from record (1, 2),
		// combined from its amount and exponent as in the other guides.
		HeroDataTableCharactersRecord enzymeRecord = BlSingleton<HeroDataTableCharacters>.Instance.Get(1, 2);
		double requiredEnzyme = BlSingleton<ExpMarkDataTable>.Instance.GetValue(enzymeRecord.requiredEnzymeAmount, enzymeRecord.requiredEnzymeExponent);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.EnzymeIsOver, requiredEnzyme);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CloseSubMenu, null);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.SurvivorsLevelUpStep1, "ntu001", "ntu009");
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.Heroes);
		
		// Sub Step 1
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_SURVIVORS);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.condition.AddCondition(TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.Heroes);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.GNBHeroFocusSomeone, HeroScriptData.Identifier.Jason);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.SubMenu_Upgrade, GMBController.GNBButtonOrder.Heroes);
		
		// Sub Step 2
		newTutorialSubStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_SURVIVORS);
		subStepList.Add(newTutorialSubStep);
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CreatePopup,
			TutorialPopupManager.Type.SurvivorsLevelUpStep2, "ntu001", "ntu010", "bat007", new UnityEngine.Events.UnityAction(OnLevelUpCompletePopupClicked));
		newTutorialSubStep.result.AddResult(TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_SURVIVORS);
		newTutorialSubStep.userAction.AddUserAction(TutorialSubStepUserAction.Type.ClosePopup);
	}
	
	// FingerControllerPosition
	protected override Vector2 FingerControllerPosition()
	{
		switch (subStepCurrentIndex)
		{
		case 0:
			GameObject GMBIconHero = GameObject.Find("GMB").transform.FindChild("IconHero").gameObject;
			return GMBIconHero.transform.position.ToVector2().MoveY(
				TutorialExtensionGuideFingerController.SpriteSize().y*1f);
		case 1:
			GameObject upgradeButton = GameObject.Find("Canvas").transform
				.FindChild("UIHeroesEnforce").FindChild("HeroDataView").FindChild("Button").gameObject;
			// position
			upgradeButtonTM = upgradeButton.transform;
			FingerPositionUpdate();
			return upgradeButtonPos;
		}
		// Indices other than 0 and 1 fall through to this single-argument Create.
		return BlVector2Helper.Create(-10000.0f);
	}
	
	// FingerSpriteRotationAngle
	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}
	
	// FingerSpriteSiblingOrderInCanvas
	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex() + 1000;
	}
	
	// UpdateFingerPosition
	protected override void UpdateFingerPosition()
	{
		switch (subStepCurrentIndex)
		{
		case 1:
			FingerPositionUpdate();
			fingerController.UpdatePosition(upgradeButtonPos);
			break;
		}
	}
	
	// OnLevelUpCompletePopupClicked
	void OnLevelUpCompletePopupClicked()
	{
		if (BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Heroes).gameObject.activeSelf)
		{
			BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Heroes).Close();
		}
	}
	
	private void FingerPositionUpdate()
	{
		upgradeButtonPos = upgradeButtonTM.position;
		upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y*1f;
	}
}

/// <summary>
/// Finger-only guide: it adds no sub-steps here and holds no cached state, so each call searches
/// the hierarchy again.
/// </summary>
public class TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup : TutorialExtensionGuideEtcUnitBase
{
	// Constructor
	public TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup()
	: base(TutorialIdentifier.GuideGNB_SURVIVORS_Levelup)
	{
	}
	
	// FingerControllerPosition
	protected override Vector2 FingerControllerPosition()
	{
		GameObject button = GameObject.Find("Canvas").transform.FindChild("UIHeroesEnforce").FindChild("HeroDataView").FindChild("Button").gameObject;
		UnityEngine.UI.Image buttonImage = button.GetComponent<UnityEngine.UI.Image>();
		// The Image's Transform is the button's own Transform, so the finger sits one sprite
		// height above the button.
		return buttonImage.transform.position.ToVector2().MoveY(TutorialExtensionGuideFingerController.SpriteSize().y*1f);
	}
	
	// FingerSpriteRotationAngle
	protected override float FingerSpriteRotationAngle()
	{
		return 0.0f;
	}
	
	// FingerSpriteSiblingOrderInCanvas
	protected override int FingerSpriteSiblingOrderInCanvas()
	{
		return GameObject.Find("GMB").transform.GetSiblingIndex() + 1;
	}
}
