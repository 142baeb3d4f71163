/*
 * Drives the running game through scripted input to check the bottom menu's layers, the hero
 * upgrade screen and its badges, the lab and the gold mine against the shared save and data-table
 * singletons. Each test starts with Game.Play, then feeds commands such as press, key, wait and
 * tap to Game.Run and reads the results back from the layer controller, the save manager and
 * Program.Show's printout. Prices and outputs are read from the tables before an action, so each
 * assertion compares what was actually spent or earned with the table's figure. The last helper
 * builds the old hero panel by hand so its weapon and skill cells can be driven directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The bottom menu, hero upgrades, the lab, the gold mine.
public class MenuJobTests
{
	/// <summary>
	/// Both properties read the singleton afresh on each access, so after Program.Boot restarts the
	/// game they return the new instances, not the ones from before the restart.
	/// </summary>
	static UILayerController Layers { get { return BlSingleton<UILayerController>.Instance; } }
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	[Fact]
	public void EachMenuButtonOpensItsLayerTheBackgroundClosesItAndBackAsksToQuit()
	{
		Game.Play();
		// Opens the lab and the mine at tier 99 so that their buttons open a layer instead of the
		// require message shown before their tier.
		Save.gnb_lab.GNB_Lab_Opened(99);
		Save.gnb_factory.GNB_Factory_Opened(99);
		// The array's order is the layer order: each button opens LayerArray[i]; for example,
		// OnMineClicked opens layer 2 and OnMarketClicked opens layer 4.
		string[] buttons = { "OnHeroClicked", "OnResearchClicked", "OnMineClicked", "OnImplantClicked", "OnMarketClicked", "OnSettingClicked", "OnTrophyClicked" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Game.Run("press GMBController." + buttons[i], "wait 1");
			Assert.Equal(i, Layers.LayerIndex);
			Assert.True(Layers.LayerArray[i].gameObject.activeInHierarchy);
			// Even indices are closed with the background button and odd ones with Escape, so both
			// ways of closing are covered across the seven layers.
			Game.Run(i % 2 == 0 ? "press UILayerBackgroundButton.CloseOpenedGNBLayer" : "key Escape", "wait 1");
			Assert.Equal(-1, Layers.LayerIndex);
			Assert.False(Layers.LayerArray[i].gameObject.activeSelf);
		}
		// Cleared first so that the Contains check below sees only what the leaderboard button
		// shows.
		UnityEngine.SocialPlatforms.Local.ShownUIs.Clear();
		Game.Run("press GMBController.OnLeaderboardClicked");
		Assert.Contains("Leaderboard", UnityEngine.SocialPlatforms.Local.ShownUIs);

		// With no layer open, Escape brings up the quit confirmation, and its right button is the
		// one that requests the quit.
		Game.Run("key Escape");
		Assert.Contains("UITwoButtonPopup(Clone)/m_contextText: Do you want to quit the game?", Program.Show());
		Game.Run("press Canvas/UITwoButtonPopup(Clone)/m_rightButton");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void AnotherMenuButtonSwapsTheOpenLayerItsOwnButtonClosesItAndNoneOpensMidAnimation()
	{
		Game.Play();
		// Both presses come in the same step, while the hero layer is still animating in, so the
		// market press is ignored and the index stays 0.
		Game.Run("press GMBController.OnHeroClicked", "press GMBController.OnMarketClicked");
		Assert.Equal(0, Layers.LayerIndex);
		// After a second the animation is over, so the market press swaps layers: index 4 opens
		// and the hero layer is deactivated.
		Game.Run("wait 1", "press GMBController.OnMarketClicked", "wait 1");
		Assert.Equal(4, Layers.LayerIndex);
		Assert.False(Layers.LayerArray[0].gameObject.activeSelf);
		Game.Run("press GMBController.OnMarketClicked", "wait 1");
		Assert.Equal(-1, Layers.LayerIndex);
		Assert.False(Layers.LayerArray[4].gameObject.activeSelf);
	}

	[Fact]
	public void WithEnoughEnzymeAHeroIsUnlockedAndLevelledForTheTablesPriceAndItIsSaved()
	{
		string data = Game.Play();
		var heroes = Save.gnb_heroes;
		var prices = BlSingleton<GNBDataManager>.Instance;
		Save.resource.enzyme = 1e6;
		Game.Run("wait 1");
		Game.Run("press GMBController.OnHeroClicked", "wait 1");
		// The price is read before the press, because the table's current price moves to the next
		// level once the upgrade is done.
		double enzyme = Save.resource.enzyme, price = prices.currentHeroRequireCurrency[1];
		Game.Run("press UIHeroLayer.OnButtonClicked", "wait 1");
		// Hero slot 1 is the one OnSelectJasonButton selects; its weapon goes from level 1 to
		// level 2.
		Assert.Equal(2, (int)heroes.gnb_heroes_weaponLevel[1]);
		// Compared to six decimal places because enzyme is a double.
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);

		// The heroes tutorial's closing popup closes the menu; back to it.
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 1", "press GMBController.OnHeroClicked", "wait 1", "press UIHeroLayer.OnSelectAmyButton");
		Assert.Equal(UIHeroLayer.UpgradeState.Unlock, prices.heroUpgradeType[2]);
		enzyme = Save.resource.enzyme; price = prices.currentHeroRequireCurrency[2];
		Game.Run("press UIHeroLayer.OnButtonClicked");
		Assert.True(heroes.gnb_heroes_opened[2]);
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);

		Game.Run("press UIHeroLayer.OnSelectJasonButton");
		// Presses up to 30 times until Jason's next upgrade becomes a skill upgrade, spending on
		// weapon levels along the way; the cap keeps the loop finite if that state never comes.
		for (int i = 0; i < 30 && prices.heroUpgradeType[1] != UIHeroLayer.UpgradeState.SkillUp; i++) Game.Run("press UIHeroLayer.OnButtonClicked");
		int skill = heroes.gnb_heroes_skillLevel[1];
		enzyme = Save.resource.enzyme; price = prices.currentHeroRequireCurrency[1];
		Game.Run("press UIHeroLayer.OnButtonClicked");
		Assert.Equal(skill + 1, (int)heroes.gnb_heroes_skillLevel[1]);
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);
		int weapon = heroes.gnb_heroes_weaponLevel[1];

		// The game saves every SynchronizeSaveTimeTerm (60 s); a minute at one frame a second, then a fresh start loads the file.
		Application.targetFrameRate = 1;
		Game.Run("wait 61");
		Program.Boot(data, Program.ShippedData());
		Assert.Equal(weapon, (int)Save.gnb_heroes.gnb_heroes_weaponLevel[1]);
		Assert.Equal(skill + 1, (int)Save.gnb_heroes.gnb_heroes_skillLevel[1]);
		Assert.True(Save.gnb_heroes.gnb_heroes_opened[2]);
	}

	[Fact]
	public void TooLittleEnzymeOrALockedPredecessorRefusesTheUpgradeAndBadgesShowOnlyWhatIsAffordable()
	{
		Game.Play();
		Save.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS, true);
		BlSingleton<TutorialExtensionGuideEtc>.Instance.PrepareReset();
		var heroes = Save.gnb_heroes;
		// Taken with inactive children included, so hidden badges are in the list and their
		// activeSelf can be checked; the order is the hero slot order.
		var badges = Object.FindObjectOfType<UIHeroNotiManager>().GetComponentsInChildren<UIHeroNotiTag>(true);
		Game.Run("press GMBController.OnHeroClicked", "wait 2", "press UIHeroLayer.OnButtonClicked");
		// With no enzyme, the press leaves the weapon at level 1, and no badge is shown because
		// nothing is affordable.
		Assert.Equal(1, (int)heroes.gnb_heroes_weaponLevel[1]);
		Assert.Equal(0, (double)Save.resource.enzyme);
		Assert.DoesNotContain(badges, b => b.gameObject.activeSelf);

		Save.resource.enzyme = 1e6;
		Game.Run("wait 2");
		// After two seconds with plenty of enzyme, only the first two badges show; the later
		// heroes stay hidden even though the enzyme would pay for them.
		Assert.Equal(new[] { true, true, false, false, false }, badges.Select(b => b.gameObject.activeSelf));
		// Kurt is slot 3 and Amy, slot 2, is not unlocked yet, so the press is refused: slot 3
		// stays closed and not one unit of enzyme is spent.
		Game.Run("press UIHeroLayer.OnSelectKurtButton", "press UIHeroLayer.OnButtonClicked");
		Assert.False(heroes.gnb_heroes_opened[3]);
		Assert.Equal(1e6, (double)Save.resource.enzyme);
	}

	[Fact]
	public void AmysBadgeSlidesInWhileHerUnlockIsAffordableAndHidesOnceTheEnzymeIsSpentOnIt()
	{
		Game.Play();
		Save.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS, true);
		BlSingleton<TutorialExtensionGuideEtc>.Instance.PrepareReset();
		// Badge 1 is Amy's; 200 enzyme is enough for her unlock in this test, which is what makes
		// the badge appear.
		UIHeroNotiTag amy = Object.FindObjectOfType<UIHeroNotiManager>().GetComponentsInChildren<UIHeroNotiTag>(true)[1];
		Save.resource.enzyme = 200;
		Game.Run("wait 2");
		Assert.True(amy.gameObject.activeSelf);
		// Program.Show prints each shown object with its position after "at", so this checks that
		// the badge is actually on screen, not just active.
		Assert.Contains("Canvas/UIHeroNoti/UIHeroNotiTag1 at", Program.Show());

		Game.Run("press GMBController.OnHeroClicked", "wait 1", "press UIHeroLayer.OnSelectAmyButton", "press UIHeroLayer.OnButtonClicked", "wait 2");
		Assert.True(Save.gnb_heroes.gnb_heroes_opened[2]);
		Assert.False(amy.gameObject.activeSelf);
		Assert.DoesNotContain("UIHeroNotiTag1", Program.Show());
	}

	[Fact]
	public void ALabResearchTakesItsGoldPriceAndRaisesTheDamageTheWeaponsDeal()
	{
		Game.Play();
		// Opens the lab at exactly the lowest tier that allows it, rather than at an arbitrary
		// high tier.
		Save.gnb_lab.GNB_Lab_Opened(Save.gnb_lab.GNB_Lab_MinimumTierIdentifierToOpen());
		Save.resource.gold = 1000;
		double damage = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
		Game.Run("press GMBController.OnResearchClicked", "wait 1", "press UILaboratoryCellController.OnZombiesClicked");
		Assert.Equal(1, (int)Save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
		// The first Zombies research costs 100 gold (1000 to 900) and raises Jason's normal damage
		// by 10%.
		Assert.Equal(900, (double)Save.resource.gold, 6);
		Assert.Equal(damage * 1.1, WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason), 6);
		Game.Run("press UILaboratoryCellController.OnZombiesClicked");
		// The second costs 140 (900 to 760) and brings the damage to 1.2 times the starting value,
		// so each level adds 10% of the base rather than compounding.
		Assert.Equal(760, (double)Save.resource.gold, 3);
		Assert.Equal(damage * 1.2, WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason), 6);
	}

	[Fact]
	public void BeforeItsTierTheLabStaysClosedAndWithTooLittleGoldNoResearchIsDone()
	{
		Game.Play();
		Game.Run("press GMBController.OnResearchClicked", "wait 1");
		// Before its tier the lab button opens no layer; the require message object is shown
		// instead.
		Assert.Equal(-1, Layers.LayerIndex);
		Assert.NotNull(Object.FindObjectOfType<GNBLaboratoryRequireMessage>());

		Save.gnb_lab.GNB_Lab_Opened(Save.gnb_lab.GNB_Lab_MinimumTierIdentifierToOpen());
		Save.resource.gold = 99;
		Game.Run("press GMBController.OnResearchClicked", "wait 1", "press UILaboratoryCellController.OnZombiesClicked");
		// At 99 gold the lab layer (index 1) is open, but the research is refused, leaving the
		// level at 0 and the gold untouched.
		Assert.Equal(1, Layers.LayerIndex);
		Assert.Equal(0, (int)Save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
		Assert.Equal(99, (double)Save.resource.gold);
	}

	// A tap over the mine cell, where `show` prints it: the touch begins, and the cell's event trigger calls its handler with the cell's rect.
	// It comes just after the mine's gold of the second, so that the gold it gives is the tap's alone; returns that gold.
	static double TapMine()
	{
		// Waits in 0.02-second steps, up to 100 of them (two seconds), until the mine's per-second
		// gold lands, so the tap that follows is not mixed with that income.
		double gold = Save.resource.gold;
		for (int i = 0; i < 100 && Save.resource.gold == gold; i++) Game.Run("wait 0.02");
		gold = Save.resource.gold;
		Vector3 at = Object.FindObjectOfType<UIMineGoldCell>().transform.position;
		// Formatted with the invariant culture so that the coordinates always use a decimal point
		// whatever the machine's locale.
		Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y));
		return Save.resource.gold - gold;
	}

	[Fact]
	public void TheMineGivesTheTablesGoldPerTapAndPerSecondAndLevelsUpForEnzyme()
	{
		Game.Play();
		Save.gnb_factory.GNB_Factory_Opened(Save.gnb_factory.GNB_Factory_MinimumTierIdentifierToOpen());
		var record = BlSingleton<GNBDataTableFactoryGold>.Instance;
		Game.Run("press GMBController.OnMineClicked", "wait 1");
		Assert.Equal(2, Layers.LayerIndex);
		// A level 1 tap yields the table's level 1 outputPerTapping.
		Assert.Equal(record.Get(1).outputPerTapping, TapMine(), 3);

		Save.resource.enzyme = 100;
		Game.Run("press UIMineGoldCell.OnLevelUpButtonClicked");
		Assert.Equal(2, (int)Save.gnb_factory.gnb_factory_goldLevel);
		// The level-up costs 65 enzyme, leaving 35 of the 100.
		Assert.Equal(100 - 65, (double)Save.resource.enzyme, 3);
		Assert.Equal(record.Get(2).outputPerTapping, TapMine(), 3);

		// The layer is closed, so these ten seconds measure the mine's passive income on its own.
		Game.Run("press UILayerBackgroundButton.CloseOpenedGNBLayer", "wait 1");
		double gold = Save.resource.gold;
		Game.Run("wait 10");
		// Expects about 1.2 gold a second over the ten seconds, allowing one second of slack
		// either way for when the ticks fall.
		Assert.InRange(Save.resource.gold - gold, 9 * 1.2, 11 * 1.2);
	}

	[Fact]
	public void BeforeItsTierTheMineIsClosedAndGivesNothingAndALevelUpNeedsItsEnzyme()
	{
		Game.Play();
		Game.Run("press GMBController.OnMineClicked");
		Assert.Equal(-1, Layers.LayerIndex);
		Assert.NotNull(Object.FindObjectOfType<GNBMineFactoryRequireMessage>());
		// Five seconds with the mine closed bring no gold at all.
		Game.Run("wait 5");
		Assert.Equal(0, (double)Save.resource.gold);

		Save.gnb_factory.GNB_Factory_Opened(Save.gnb_factory.GNB_Factory_MinimumTierIdentifierToOpen());
		// 64 is one short of the 65 the level-up costs, so the level stays 1 and the enzyme is
		// untouched.
		Save.resource.enzyme = 64;
		Game.Run("press GMBController.OnMineClicked", "wait 1", "press UIMineGoldCell.OnLevelUpButtonClicked");
		Assert.Equal(1, (int)Save.gnb_factory.gnb_factory_goldLevel);
		Assert.Equal(64, (double)Save.resource.enzyme);
	}

	// The old hero panel (UIHeroesLayer's UIHeroesEnforce) is in no scene of the build: built here as its prefab holds it,
	// in the running battle scene: the name and portrait image lists, then the weapon and skill cells (three texts, the
	// level-up images, the glow, the two-text button).
	static UIHeroesEnforce OldHeroPanel()
	{
		// Built inactive so that, as in Unity, components added here don't wake until
		// SetActive(true), after every child and cell is in place.
		GameObject panel = EngineHost.Blank("UIHeroesEnforce");
		panel.SetActive(false);
		// SetParent with false keeps the object's local position, rotation and scale unchanged
		// under the Canvas.
		panel.transform.SetParent(GameObject.Find("Canvas").transform, false);
		GameObject Part(GameObject parent, string name) { var go = EngineHost.Blank(name); go.transform.SetParent(parent.transform, false); return go; }
		Part(panel, "Name").AddComponent<UIImageList>();
		Part(panel, "Portrait").AddComponent<UIImageList>();
		foreach (System.Type cell in new[] { typeof(UIHeroesWeaponCell), typeof(UIHeroesSkillCell) })
		{
			GameObject go = Part(panel, cell.Name);
			for (int i = 0; i < 3; i++) Part(go, "Text" + i).AddComponent<UnityEngine.UI.Text>();
			Part(go, "LevelUpImages").AddComponent<UIImageList>();
			Part(go, "Glow").AddComponent<UIGlowEffectOnce>();
			GameObject button = Part(go, "Button");
			for (int i = 0; i < 2; i++) Part(button, "Text" + i).AddComponent<UnityEngine.UI.Text>();
			button.AddComponent<UIDoubleTextButton>();
			// Each cell's component goes on after its texts, images, glow and button exist, so it
			// finds them when it wakes.
			go.AddComponent(cell);
		}
		var enforce = panel.AddComponent<UIHeroesEnforce>();
		panel.SetActive(true);
		// SetHeroType is only called after activation, so it runs on a panel whose components are
		// awake.
		enforce.SetHeroType(HeroScriptData.Identifier.Jason);
		return enforce;
	}

	[Fact]
	public void TheOldHeroPanelLevelsAWeaponForItsGoldAndEnzymeAndRefusesWithTooLittle()
	{
		Game.Play();
		var panel = OldHeroPanel();
		var weapon = panel.GetComponentInChildren<UIHeroesWeaponCell>();
		var record = BlSingleton<HeroDataTableCharacters>.Instance.Get(HeroScriptData.Identifier.Jason, 2);
		// One unit short of the level 2 record's enzyme price, so the click is refused and the
		// weapon stays at level 1.
		Save.resource.enzyme = record.requiredEnzymeAmount - 1;
		weapon.OnLevelUpButtonClicked();
		Assert.Equal(1, (int)Save.gnb_heroes.gnb_heroes_weaponLevel[1]);

		Save.resource.enzyme = 100;
		Save.resource.gold = 100;
		// With 100 of each currency, the level-up takes the record's enzyme and its gold.
		weapon.OnLevelUpButtonClicked();
		Assert.Equal(2, (int)Save.gnb_heroes.gnb_heroes_weaponLevel[1]);
		Assert.Equal(100 - record.requiredEnzymeAmount, (double)Save.resource.enzyme, 3);
		Assert.Equal(100 - record.requiredGoldAmount, (double)Save.resource.gold, 3);
		double enzyme = Save.resource.enzyme;
		panel.GetComponentInChildren<UIHeroesSkillCell>().OnLevelUpButtonClicked();
		Assert.Equal(2, (int)Save.gnb_heroes.gnb_heroes_skillLevel[1]);
		var skill = BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Jason, 2);
		// A skill level's enzyme price is requiredEnzymeAmount times ten to the power of
		// requiredEnzymeExponent; for example, an amount of 5 with an exponent of 2 costs 500.
		Assert.Equal(enzyme - skill.requiredEnzymeAmount * System.Math.Pow(10, skill.requiredEnzymeExponent), (double)Save.resource.enzyme, 3);
	}
}
