/*
 * Drives the game from a boot through scripted presses, taps and waits, and checks the tutorial
 * manager's guides. It covers the step order of the battle tutorial, which menu buttons each guide
 * lets through, the rewards guides pay, and whether finished steps survive a restart. Game.Boot
 * returns a string that Game.Restart takes to start again from the same data. Helpers log in as a
 * guest and wait for the play scene or for a guide to reach Processing. Their loop limits make a
 * stuck guide fail an assert instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle tutorial of a new save, step by step, and the guides of the battle and the menus.
public class TutorialJobTests
{
	static TutorialManager Tutorials { get { return BlSingleton<TutorialManager>.Instance; } }
	static GameSaveDataTutorial Saved { get { return BlSingleton<GameSaveDataManager>.Instance.tutorial; } }

	static void ToTheBattleScene()
	{
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		// Polls in 0.1-second steps for at most 30 seconds until ScenePlay is loaded.
		for (int i = 0; i < 300 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 0.1");
	}

	// The battle tutorial's pages on screen, the highest (oldest) first.
	static string[] Pages()
	{
		return Object.FindObjectsOfType<TutorialExtensionGuideBattleTextObjectController>().OrderByDescending(p => p.textController.GetPosition().y).Select(p => p.textController.text.text).ToArray();
	}

	static TutorialIdentifier Step() { return Tutorials.GetTutorialItem(TutorialIdentifier.GuideBattle).CurrentProcessingSubItemIdentifier(); }

	[Fact]
	public void ANewSavePlaysTheBattleTutorialStepByStepThenTheFirstWaveAndKeepsItDone()
	{
		string data = Game.Boot();
		ToTheBattleScene();
		// The fade-in, then the first page rises alone; the next comes only when it has risen (taps speed them up): one at a time.
		Game.Run("wait 0.5");
		// The step list records each change of sub-step, starting with the one current during the
		// fade-in.
		var steps = new List<TutorialIdentifier> { Step() };
		Game.Run("wait 2");
		var pages = Pages().ToList();
		Assert.Equal(new[] { "Zombies are coming! Tap the screen to shoot them." }, pages);
		for (int i = 0; i < 12 && pages.Count < 8; i++)
		{
			Game.Run("tap 320 480", "wait 1");
			if (steps.Last() != Step()) steps.Add(Step());
			// Except removes pages already seen, so each tap may add at most one new page; a page
			// with the same text as an earlier one would not count.
			Assert.InRange(Pages().Except(pages).Count(), 0, 1);
			pages.AddRange(Pages().Except(pages));
		}
		// Range(2, 8) yields 2 to 9, so the pages must read tut002 to tut009 in order; the "tut00"
		// prefix only fits single-digit numbers.
		Assert.Equal(Enumerable.Range(2, 8).Select(n => BlSingleton<GuideDataTable>.Instance.Get("tut00" + n)), pages);
		// Then the next wave's level animation.
		for (int i = 0; i < 20 && Tutorials.GetState(TutorialIdentifier.GuideBattle) != TutorialItem.State.Finished; i++)
		{
			if (steps.Last() != Step()) steps.Add(Step());
			Game.Run("tap 320 480", "wait 0.5");
		}
		// Since only changes are recorded, the tutorial must pass through exactly these three
		// sub-steps in this order.
		Assert.Equal(new[] { TutorialIdentifier.GuideBattle_FadeIn, TutorialIdentifier.GuideBattle_WaitingTap, TutorialIdentifier.GuideBattle_NextWave }, steps);
		Assert.True(Saved.Complete(TutorialIdentifier.GuideBattle));
		Assert.True(Saved.Complete(TutorialIdentifier.GuideBattle_NextWave));
		for (int i = 0; i < 10 && Object.FindObjectsOfType<ZombieController>().Length == 0; i++) Game.Run("wait 1");
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());

		// The next start reads the steps done from the save file: no tutorial, the wave comes at once.
		Game.Run("pause");
		// The run is paused before Restart starts again from the string the boot returned.
		Game.Restart(data);
		ToTheBattleScene();
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.True(Saved.Complete(TutorialIdentifier.GuideBattle));
		// No GuideBattle item exists at all on this start, not even a finished one.
		Assert.Null(Tutorials.GetTutorialItem(TutorialIdentifier.GuideBattle));
		for (int i = 0; i < 6 && Object.FindObjectsOfType<ZombieController>().Length == 0; i++) Game.Run("wait 1");
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
	}

	[Fact]
	public void TheSkillGuideOnWaveTwoBlocksTheMenusUntilJasonsSkillIsUsedThenIsSaved()
	{
		Game.Play();
		// Taps through the first wave, up to 200 times, until the skill guide is processing; it
		// must start on wave 2.
		for (int i = 0; i < 200 && Tutorials.GetState(TutorialIdentifier.GuideBattle_AmySkill) != TutorialItem.State.Processing; i++) Game.Run("tap 320 480", "wait 0.5");
		Assert.Equal(2, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
		Assert.Contains("Tap Jason's skill button to use his skill.", Program.Show());

		Game.Run("press GMBController.OnHeroClicked", "press GMBController.OnMarketClicked");
		// Both menu presses are ignored while the guide runs: LayerIndex stays -1, and the guide
		// stays unsaved.
		Assert.Equal(-1, BlSingleton<UILayerController>.Instance.LayerIndex);
		Assert.False(Saved.Complete(TutorialIdentifier.GuideBattle_AmySkill));

		HeroController jason = TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Jason);
		Game.Tap(jason.PositionInMainCamera().ToVector2().MoveY(0.25f));
		Assert.Equal(HeroSkill.State.UsingSkill, jason.skill.state);
		// Waits up to 10 seconds for the step to be saved; by then the skill must have left
		// UsingSkill.
		for (int i = 0; i < 20 && !Saved.Complete(TutorialIdentifier.GuideBattle_AmySkill); i++) Game.Run("wait 0.5");
		Assert.NotEqual(HeroSkill.State.UsingSkill, jason.skill.state);
		Assert.True(Saved.Complete(TutorialIdentifier.GuideBattle_AmySkill));
		Assert.Contains("Well done! A skill must cool down before you can use it again.", Program.Show());

		// Once the skill cools, the item shop guide gives a free Reset skills and lets only the shop open; using it readies the skill.
		Game.Run("wait 0.5", "press Canvas/UIOneButtonPopup(Clone)/m_button");
		for (int i = 0; i < 30 && Tutorials.GetState(TutorialIdentifier.GuideGNB_ItemShop) != TutorialItem.State.Processing; i++) Game.Run("wait 0.5");
		Assert.Contains("Open the item shop and use your free Reset skills.", Program.Show());
		// The hero press is ignored, and only the market press opens a layer, the item shop.
		Game.Run("press GMBController.OnHeroClicked", "press GMBController.OnMarketClicked", "wait 1");
		Assert.Equal((int)UILayerController.GNBLayer.ItemShop, BlSingleton<UILayerController>.Instance.LayerIndex);
		// The Reset skills cell's handler is called directly instead of pressing its button.
		Object.FindObjectsOfType<UIItemCellData>().First(c => c.ItemData.itemType == ItemShopType.ResetSkills).OnUseButtonClick();
		Game.Run("wait 0.5", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.Equal(HeroSkill.State.Ready, jason.skill.state);
		Assert.Equal(TutorialItem.State.Finished, Tutorials.GetState(TutorialIdentifier.GuideGNB_ItemShop));
		Assert.True(Saved.Complete(TutorialIdentifier.GuideGNB_ItemShop));
		Assert.True(BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown);
	}

	// A start that reaches tier 10 (a new save set there, its earlier guides done) and waits for the gold mine guide.
	static GameSaveDataManager ToTheGoldMineGuide(string data, bool newSave)
	{
		// A new save keeps the current boot; otherwise the game first restarts from data, so the
		// returned save is the instance of this start.
		if (!newSave) Game.Restart(data);
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 1");
		GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
		save.stage.currentTier = 10;
		// Marking the earlier guides done keeps them from running before the gold mine guide.
		foreach (var done in new[] { TutorialIdentifier.GuideGNB_SURVIVORS, TutorialIdentifier.GuideBattle_AmySkill, TutorialIdentifier.GuideGNB_ItemShop, TutorialIdentifier.Guide_Battle_Boss, TutorialIdentifier.Guide_Battle_Boss_Success })
			Saved.Complete(done, true);
		// Waits up to 30 seconds for the gold mine guide to reach Processing, but returns even if
		// it never does.
		for (int i = 0; i < 30 && Tutorials.GetState(TutorialIdentifier.GuideGNB_GoldMine) != TutorialItem.State.Processing; i++) Game.Run("wait 1");
		return save;
	}

	[Fact]
	public void AGuideLeftMidwayComesBackAfterARestartWithoutPayingItsRewardTwice()
	{
		string data = Game.Boot();
		GameSaveDataManager save = ToTheGoldMineGuide(data, true);
		Game.Run("press GMBController.OnMineClicked", "wait 0.5");
		// The enzyme after the first press is the reference. After the restart the guide runs
		// again, yet the same press must leave enzyme at this value.
		double enzyme = save.resource.enzyme;
		Assert.True(enzyme > 0);

		Game.Run("pause");
		save = ToTheGoldMineGuide(data, false);
		Assert.Equal(TutorialItem.State.Processing, Tutorials.GetState(TutorialIdentifier.GuideGNB_GoldMine));
		Game.Run("press GMBController.OnMineClicked", "wait 0.5");
		Assert.Equal((int)UILayerController.GNBLayer.MineFactory, BlSingleton<UILayerController>.Instance.LayerIndex);
		Assert.Equal(enzyme, (double)save.resource.enzyme);
	}

	[Fact]
	public void AtTierTenTheGoldMineGuideThenTheLabGuideEachPayTheFirstUpgradeAndAreSaved()
	{
		GameSaveDataManager save = ToTheGoldMineGuide(Game.Boot(), true);
		Assert.Contains("Open the gold mine and level it up to make more gold.", Program.Show());
		Game.Run("press GMBController.OnHeroClicked", "press GMBController.OnMineClicked", "wait 0.5");
		Assert.Equal((int)UILayerController.GNBLayer.MineFactory, BlSingleton<UILayerController>.Instance.LayerIndex);
		// Levels the mine once and closes the popup that follows, after which the guide must be
		// saved as complete.
		Game.Run("press UIMineGoldCell.OnLevelUpButtonClicked", "wait 0.5", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.Equal(2, (int)save.gnb_factory.gnb_factory_goldLevel);
		Assert.True(Saved.Complete(TutorialIdentifier.GuideGNB_GoldMine));

		// The mine closed, the lab guide follows and gives the gold of the first zombie research.
		Assert.Contains("Open the laboratory and start zombie research.", Program.Show());
		Game.Run("press GMBController.OnResearchClicked", "wait 0.5", "press UILaboratoryCellController.OnZombiesClicked", "wait 0.5");
		// The first zombie research level is index 0 of the lab upgrade levels and must read 1.
		Assert.Equal(1, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.Equal(TutorialItem.State.Finished, Tutorials.GetState(TutorialIdentifier.GuideGNB_Lab));
		Assert.True(Saved.Complete(TutorialIdentifier.GuideGNB_Lab));
		// After the lab popup closes, no layer remains open.
		Assert.Equal(-1, BlSingleton<UILayerController>.Instance.LayerIndex);
	}

	[Fact]
	public void ASaveAlreadyPastTheFirstWaveSkipsTheBattleTutorialAndMarksItDone()
	{
		Game.Boot();
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 1");
		// The wave is set to 3 before ScenePlay loads, so the scene starts past the first wave.
		BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = 3;
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");
		Game.Run("wait 3");
		Assert.True(Saved.Complete(TutorialIdentifier.GuideBattle));
		Assert.Empty(Object.FindObjectsOfType<TutorialExtensionGuideBattleTextObjectController>());
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
	}

	[Fact]
	public void TheHeroGuideWaitsForEnoughEnzymeThenLetsOnlyTheHeroMenuOpen()
	{
		Game.Play();
		HeroDataTableCharactersRecord level2 = BlSingleton<HeroDataTableCharacters>.Instance.Get(1, 2);
		// The enzyme needed for level 2 of record (1, 2) comes from its amount and exponent
		// through ExpMarkDataTable.
		double required = BlSingleton<ExpMarkDataTable>.Instance.GetValue(level2.requiredEnzymeAmount, level2.requiredEnzymeExponent);
		// At 99 percent of that amount the guide waits, and at exactly the amount it starts, so
		// the threshold includes equality.
		BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = required * 0.99;
		Game.Run("wait 0.5");
		Assert.Equal(TutorialItem.State.Waiting, Tutorials.GetState(TutorialIdentifier.GuideGNB_SURVIVORS));

		BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = required;
		Game.Run("wait 0.5");
		Assert.Equal(TutorialItem.State.Processing, Tutorials.GetState(TutorialIdentifier.GuideGNB_SURVIVORS));
		Assert.Contains("Open the hero menu and level up Jason.", Program.Show());
		Game.Run("press GMBController.OnResearchClicked", "press GMBController.OnMarketClicked");
		Assert.Equal(-1, BlSingleton<UILayerController>.Instance.LayerIndex);
		Game.Run("press GMBController.OnHeroClicked");
		Assert.Equal((int)UILayerController.GNBLayer.Heroes, BlSingleton<UILayerController>.Instance.LayerIndex);
	}

	[Fact]
	public void ABossNotKilledInTimeFleesAndTheRetryGuideExplainsItWithTheRetryButtonHidden()
	{
		Game.Boot();
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 1");
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		stage.currentWave = 10;
		// Marking the skill guide done keeps it from interrupting the boss wave.
		Saved.Complete(TutorialIdentifier.GuideBattle_AmySkill, true);
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");
		// Closes up to three one-button popups while any is shown, the boss guide's among them.
		for (int i = 0; i < 3 && Program.Show().Contains("UIOneButtonPopup(Clone)/m_button"); i++) Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.True(Saved.Complete(TutorialIdentifier.Guide_Battle_Boss));
		Assert.Equal(GameSaveDataStage.BossState.Normal, stage.bossState);

		// Letting 30 seconds pass without killing the boss makes it flee.
		Game.Run("wait 30");
		Assert.Equal(GameSaveDataStage.BossState.Flee, stage.bossState);
		Assert.Equal(TutorialItem.State.Processing, Tutorials.GetState(TutorialIdentifier.Guide_Battle_Boss_Retry));
		Assert.Contains("The boss got away. Level up your heroes and fight it again.", Program.Show());
		Assert.False(TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.FindChild("BossRetryButton").gameObject.activeSelf);
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.Equal(TutorialItem.State.Waiting, Tutorials.GetState(TutorialIdentifier.Guide_Battle_Boss_Retry));

		// Two waves later the guide shows the retry button and holds the battle until it is tapped.
		stage.fleeStateContinuousWaveCount = 2;
		Game.Run("wait 0.5", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Assert.True(TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.FindChild("BossRetryButton").gameObject.activeSelf);
		// UpdateValid reading false means object updates are halted while the guide waits for the
		// retry tap.
		Assert.False(BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid());
		Game.Run("press Canvas/ZombieWaveInfo/BossRetryButton", "wait 0.5");
		// The retry brings the boss back at wave 10 and resumes updates.
		Assert.Equal(GameSaveDataStage.BossState.Normal, stage.bossState);
		Assert.Equal(10, (int)stage.currentWave);
		Assert.True(BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid());
		Assert.True(Saved.Complete(TutorialIdentifier.Guide_Battle_Boss_Retry));
	}
}
