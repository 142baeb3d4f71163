/*
 * Plays through the item shop, crystal packs, awaken and implants by pressing their buttons, then
 * checks crystals, gold, free tickets, active items, bio-chips and tier in the save. Helpers open
 * the shop and scroll it to an item before using it, turn a cell's printed name back into its
 * path, and read an active item record by its skill type. Some tests edit System.csv in a copied
 * data folder to shorten a duration. The crystal pack test completes the purchase by raising the
 * store's purchase event itself.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The item shop, the crystal packs, awaken and the implants, through the menu layers.
public class ShopJobTests
{
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	/// <summary>
	/// Adds crystals as earned in play.
	/// </summary>
	static void Crystals(int amount) { Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, amount); }

	// Uses an item from the shop as its button does (the shop closes on some items: it is opened first).
	static void Use(ItemShopType type)
	{
		// Presses the market button up to five times until shop cells exist, then scrolls the list
		// to the item's index before pressing that cell's use button.
		for (int i = 0; i < 5 && Object.FindObjectsOfType<UIItemCellData>().Length == 0; i++) Game.Run("press GMBController.OnMarketClicked", "wait 1");
		Object.FindObjectOfType<UIItemShopLayer>().SetForceOffsetPosition(Object.FindObjectOfType<UIItemShopTableUser>().GetItemListIndex(type));
		Game.Run("wait 1");
		Object.FindObjectsOfType<UIItemCellData>().First(c => c.ItemData.itemType == type).OnUseButtonClick();
		Game.Run("wait 1");
	}

	// The path of the list cell that `show` prints with the given name, as a user reads it off the screen.
	static string Cell(string name)
	{
		// First throws if no printed line ends with that name. The Substring cuts off the "  text
		// " prefix and the "/Name: name" suffix; for example, "  text A/B/Name: Eraser" gives
		// "A/B".
		string line = Program.Show().Split('\n').First(l => l.EndsWith("/Name: " + name));
		return line.Substring("  text ".Length, line.Length - "  text ".Length - ("/Name: " + name).Length);
	}

	static GameSaveDataGNBItemShopUsingItemRecord Active(HeroSkill.Type item) { return Save.gnb_itemShop.usingItem.Get((int)item); }

	[Fact]
	public void TheItemShopListsItemsAndUsingOneSpendsCrystalsOrATicketAndAppliesIt()
	{
		Game.Play();
		// Starts with 150 crystals. The enzyme pack leaves 50, so it costs 100.
		Crystals(150);
		Game.Run("press GMBController.OnMarketClicked", "wait 1");
		string screen = Program.Show();
		Assert.Contains("ItemCell(Clone)/Name: Enzyme pack", screen);
		Assert.Contains("ItemCell(Clone)/Explain: Get 500 enzyme at once.", screen);
		Assert.Contains("ItemCell(Clone)/m_cellButton/Text0: Free x 1", screen);

		// The pack's enzyme comes in drones that carry it; the third cell, the eraser, is named by its path.
		Game.Run("press UIItemCellData.OnUseButtonClick " + Cell("Enzyme pack"), "wait 1");
		Assert.Equal(50, Save.resource.crystal.Get());
		Assert.NotEmpty(Object.FindObjectsOfType<DroneController>());

		// Using the pack may close the shop, so the shop is reopened if no cells remain.
		if (Object.FindObjectsOfType<UIItemCellData>().Length == 0) Game.Run("press GMBController.OnMarketClicked", "wait 1");
		Game.Run("press UIItemCellData.OnUseButtonClick " + Cell("Eraser"), "wait 1");
		// The eraser uses its one free ticket, so the crystals stay at 50 and the battle moves to
		// wave 2.
		Assert.Equal(0, Save.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.Eraser));
		Assert.Equal(50, Save.resource.crystal.Get());
		Game.Run("wait 2");
		Assert.Equal(2, (int)Save.stage.currentWave);
	}

	[Fact]
	public void WithoutCrystalsOrGoldNothingIsSpentAndATimedItemCountsDownAcrossAPause()
	{
		Game.Play();
		// Nothing is owned, so none of the three uses spends anything, sends a drone or starts an
		// item.
		Use(ItemShopType.EnzymePack);
		Use(ItemShopType.IncreaseMagazineLv1);
		Use(ItemShopType.SpecialAmmo);
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
		Assert.Empty(Save.gnb_itemShop.usingItem.GetList());

		// With a million gold, special ammo can be paid for, and it starts the attack damage item.
		Save.resource.gold = 1e6;
		Use(ItemShopType.SpecialAmmo);
		Assert.True(Save.resource.gold < 1e6);
		double left = Active(HeroSkill.Type.Item_IncreaseAttackDamage).remainingTime;
		Game.Run("wait 2", "pause", "resume", "wait 1");
		// Three seconds of waiting, including a pause and resume, must lower the remaining time by
		// 3, compared after rounding to whole seconds.
		Assert.Equal(left - 3, Active(HeroSkill.Type.Item_IncreaseAttackDamage).remainingTime, 0);
	}

	[Fact]
	public void TheLastingItemsTakeEffectAndTheEnzymeBuffComesAfterTheAd()
	{
		Game.Play();
		Crystals(5000);
		// Each of the seven items is used once with 5000 crystals; after two seconds there must be
		// exactly seven active records, compared by their sorted names.
		foreach (var type in new[] { ItemShopType.EnzymeBuffWithAd, ItemShopType.AwakenWarp, ItemShopType.AutoTap, ItemShopType.IncreaseMagazineLv1, ItemShopType.DecreaseReloadTime, ItemShopType.IncreaseOfflineEnzyme, ItemShopType.IncreaseGoldProduct })
			Use(type);
		Game.Run("wait 2");
		var active = Save.gnb_itemShop.usingItem.GetList().Select(r => ((HeroSkill.Type)r.identifier).ToString()).OrderBy(n => n);
		Assert.Equal("Item_AutoTapping Item_AwakenWarp Item_DecreaseReloadTime Item_EnzymeBuff Item_IncreaseGoldMining Item_IncreaseMaxBullet_Level1 Item_IncreaseOfflineEnzyme", string.Join(" ", active));
		// Auto tap is paid with its free ticket.
		Assert.Equal(0, Save.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.AutoTap));
		Assert.True(Save.resource.crystal.Get() < 5000);
	}

	[Fact]
	public void TheGoldPackGivesItsTiersGoldByDroneAndResetSkillsMakesJasonsCoolingSkillReady()
	{
		Game.Play();
		// Marks the survivors guide as finished before the shop is used.
		BlSingleton<TutorialManager>.Instance.SetState(TutorialIdentifier.GuideGNB_SURVIVORS, TutorialItem.State.Finished);
		Crystals(100);
		var pack = BlSingleton<GNBDataTableItemGoldPack>.Instance.Get(1);
		Use(ItemShopType.GoldPack);
		Assert.Equal(0, Save.resource.crystal.Get());

		// While the drones bring the gold: Jason's skill, used through its guide at wave 2, cools down; the starter ticket resets it.
		var jason = TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Jason);
		// Shoots the nearest zombie up to 100 times, until the screen shows the guide for Jason's
		// skill.
		for (int i = 0; i < 100 && !Program.Show().Contains("Jason's skill"); i++)
			Game.ShootNearest();
		// (his skill reads the touch in FixedUpdate, which a frame may skip, as on a device: the player taps again)
		for (int i = 0; i < 3 && jason.skill.state == HeroSkill.State.Ready; i++) Game.Tap(jason.PositionInMainCamera().ToVector2().MoveY(0.25f));
		Game.Run("wait 3", "press Canvas/UIOneButtonPopup(Clone)/m_button");
		Assert.Equal(HeroSkill.State.WaitingCoolTime, jason.skill.state);
		// The gold equals the pack record's value times ten to its exponent, to three decimal
		// places.
		Assert.Equal(pack.value * System.Math.Pow(10, pack.exponent), (double)Save.resource.gold, 3);
		Use(ItemShopType.ResetSkills);
		Game.Run("wait 2");
		Assert.Equal(HeroSkill.State.Ready, jason.skill.state);
		// ResetSkills is paid with its free ticket, so the crystals stay at 0.
		Assert.Equal(0, Save.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.ResetSkills));
		Assert.Equal(0, Save.resource.crystal.Get());

		// With no skill cooling down there is nothing to reset: no crystal is taken.
		Crystals(1000);
		Use(ItemShopType.ResetSkills);
		// With no skill cooling down, ResetSkills keeps all 1000 crystals.
		Assert.Equal(1000, Save.resource.crystal.Get());
	}

	// The auto-tap item (its duration cut to 8 s) fires Jason without a tap while it lasts, then stops.
	[Fact]
	public void AutoTapFiresJasonByItselfWhileItLastsThenStops()
	{
		string data = Game.DataCopy(), system = System.IO.Path.Combine(data, "ScriptData/TapZombie_System/System.csv");
		// Works on a copied data folder and shortens the auto-tap duration from 30 to 8 seconds in
		// System.csv.
		System.IO.File.WriteAllText(system, System.IO.File.ReadAllText(system).Replace("Item_AutoTapping_Duration,30", "Item_AutoTapping_Duration,8"));
		Game.Play(data);
		var battle = BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics;
		// Baseline counts taken before the item starts.
		double kills = battle.totalKillZombies, taps = battle.totalTappingCount;
		Use(ItemShopType.AutoTap);
		Game.Run("wait 6");
		Assert.NotNull(Active(HeroSkill.Type.Item_AutoTapping));
		Assert.True(battle.totalKillZombies > kills);
		// Kills rise while the tap count stays the same, so the auto-tap shots are not counted as
		// taps.
		Assert.Equal(taps, battle.totalTappingCount);
		Game.Run("wait 3");
		// Nine seconds in, past the 8-second duration, no item is active; over the next four
		// seconds no zombie dies, although zombies remain.
		Assert.Empty(Save.gnb_itemShop.usingItem.GetList());
		kills = battle.totalKillZombies;
		Game.Run("wait 4");
		Assert.Equal(kills, battle.totalKillZombies);
		Assert.NotEmpty(TZSceneHelper.Scene().ZombieManager_Get().ZombieList());
	}

	[Fact]
	public void CrystalPacksListTheirPricesAndABuyIsAnsweredUnpaidUntilThePurchaseEventComes()
	{
		Game.Play();
		Game.Run("press GMBController.OnMarketClicked", "wait 1");
		// Offset 13 scrolls the list down to the crystal packs.
		Object.FindObjectOfType<UIItemShopLayer>().SetForceOffsetPosition(13);
		Game.Run("wait 1");
		string screen = Program.Show();
		Assert.Contains("GemCell(Clone)/Name: 60 Crystals", screen);
		Assert.Contains("GemCell(Clone)/m_cellButton/Text0: 1.99", screen);
		Assert.Contains("GemCell(Clone)/Explain: Bonus 10% / ", screen);
		Game.Run("press UIGemsCellData.OnBuyButtonClick " + Cell("60 Crystals"));
		Game.Run("wait 1");
		// Pressing buy alone grants no crystals and does not set the ad block.
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.False(Save.gnb_itemShop.adBannerBlocked);

		var pack = StoreInfo.GetPurchasableItemWithProductId(TZStoreAsset.TIER02_PRODUCT_ID);
		// Raising the purchase event for the second tier's product grants the 60 crystals and sets
		// adBannerBlocked.
		StoreEvents.OnMarketPurchase(pack, "token", new Dictionary<string, string>());
		Assert.Equal(60, Save.resource.crystal.Get());
		Assert.True(Save.gnb_itemShop.adBannerBlocked);
	}
}

/// <summary>
/// Implant and awaken tests; Interactable reads the Unity UI Button on the given component.
/// </summary>
public class ImplantJobTests
{
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	static bool Interactable(Component button) { return button.GetComponent<UnityEngine.UI.Button>().interactable; }

	[Fact]
	public void PullingUpOpensAnImplantForItsChipsAndLevellingTakesTheNextLevelsPrice()
	{
		Game.Play();
		// Four chips are too few: pulling up opens nothing and spends nothing.
		Save.gnb_implant.bioChip = 4;
		Game.Run("press GMBController.OnImplantClicked", "wait 1", "press UIImplantLayer.OnPullUpImplantClick");
		Assert.Empty(Save.gnb_implant.openImplant);
		Assert.Equal(4, (int)Save.gnb_implant.bioChip);

		Save.gnb_implant.bioChip = 100;
		Game.Run("press UIImplantLayer.OnPullUpImplantClick", "wait 1");
		// With 100 chips, exactly one implant opens and 5 chips are spent. Its level-up cost comes
		// from the table row for that implant at level 2.
		int id = Assert.Single(Save.gnb_implant.openImplant);
		Assert.Equal(95, (int)Save.gnb_implant.bioChip);
		int price = BlSingleton<GNBDataTableImplant>.Instance.Get((GNBDataTableImplant.Category)id, 2).requiredBioChips;
		Game.Run("press UIImplantCellData.OnLevelUpButtonClick");
		Assert.Equal(2, (int)Save.gnb_implant.levelList[id]);
		Assert.Equal(95 - price, (int)Save.gnb_implant.bioChip);
	}

	[Fact]
	public void AwakenIsClosedBelowTheMinimumTierAndFromItResetsTheRunForTheFormulasChips()
	{
		Game.Play();
		Game.Run("press GMBController.OnImplantClicked", "wait 1");
		var implant = Object.FindObjectOfType<UIImplantLayer>();
		Assert.False(Interactable(implant.m_awakenButton));

		// Setting the tier to the minimum enables the awaken button after a one-second wait.
		int minimum = Save.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen();
		Save.stage.currentTier = minimum;
		Save.resource.gold = 1000;
		var record = BlSingleton<HeroDataTableImplantChip>.Instance.Get(minimum);
		Game.Run("wait 1");
		Assert.True(Interactable(implant.m_awakenButton));
		Game.Run("press UIImplantLayer.OnAwakenClick", "wait 1", "press UIAwakenLayer.OnAwakenClicked", "wait 3");
		// Awaken resets the tier to 1 and the gold to 0, and gives at least the table's basic chip
		// amount for that tier.
		Assert.Equal(1, (int)Save.stage.currentTier);
		Assert.Equal(0, (double)Save.resource.gold, 0);
		Assert.True((int)Save.gnb_implant.bioChip >= record.basicChipAmount);

		// Back in battle, in the same session, the pull-up reaches the new scene's implant layer.
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");
		Save.gnb_implant.bioChip = 100;
		Game.Run("wait 1", "press GMBController.OnImplantClicked", "wait 1", "press UIImplantLayer.OnPullUpImplantClick", "wait 1");
		Assert.Single(Save.gnb_implant.openImplant);
	}

	[Fact]
	public void SuperAwakenNeedsItsCrystalsAndMultipliesTheChips()
	{
		Game.Play();
		Save.stage.currentTier = Save.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen();
		Game.Run("press GMBController.OnImplantClicked", "wait 1", "press UIImplantLayer.OnAwakenClick", "wait 1", "press UIAwakenLayer.OnSuperAwakenClicked", "wait 1");
		// Without crystals, super awaken leaves the tier unchanged and gives no chips.
		Assert.NotEqual(1, (int)Save.stage.currentTier);
		Assert.Equal(0, (int)Save.gnb_implant.bioChip);

		var system = BlSingleton<SystemDataTable>.Instance;
		int price = (int)system.Get(SystemDataTableRecord.Type.SuperAwakenRequireCrystal).value;
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, price);
		Game.Run("wait 1");
		// Reads the chip count printed on the super awaken button; the chips after awakening must
		// equal it.
		string chips = Program.Show().Split('\n').First(l => l.Contains("m_superAwakenButton/Text0")).Split(": ")[1];
		Game.Run("press UIAwakenLayer.OnSuperAwakenClicked", "wait 3");
		Assert.Equal(1, (int)Save.stage.currentTier);
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.Equal(int.Parse(chips), (int)Save.gnb_implant.bioChip);
		Assert.True((int)Save.gnb_implant.bioChip > 0);
	}

	[Fact]
	public void WithEveryImplantOpenThePullUpButtonIsClosed()
	{
		Game.Play();
		// Opens 22 implants at level 1. The pull-up button must then be disabled and show 0, and
		// the 5000 chips stay untouched.
		for (int i = 0; i < 22; i++) { Save.gnb_implant.openImplant.Add(i); Save.gnb_implant.levelList[i] = 1; }
		Save.gnb_implant.bioChip = 5000;
		Game.Run("press GMBController.OnImplantClicked", "wait 1");
		Assert.False(Interactable(Object.FindObjectOfType<UIImplantLayer>().m_pullUpButton));
		Assert.Contains("m_pullUpButton/Text0: 0", Program.Show());
		Assert.Equal(5000, (int)Save.gnb_implant.bioChip);
	}
}
