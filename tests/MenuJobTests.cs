using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 12–15: the bottom menu, hero upgrades, the lab, the gold mine.
public class MenuJobTests
{
	static UILayerController Layers { get { return BlSingleton<UILayerController>.Instance; } }
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	[Fact]
	public void EachMenuButtonOpensItsLayerTheBackgroundClosesItAndBackAsksToQuit()
	{
		Game.Play();
		Save.bririrel_lab.BRIRIREL_Lab_Opened(99);
		Save.bririrel_factory.BRIRIREL_Factory_Opened(99);
		string[] buttons = { "OnHeroClicked", "OnResearchClicked", "OnMineClicked", "OnImplantClicked", "OnMarketClicked", "OnSettingClicked", "OnTrophyClicked" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Game.Run("press GMBController." + buttons[i], "wait 1");
			Assert.Equal(i, Layers.LayerIndex);
			Assert.True(Layers.LayerArray[i].gameObject.activeInHierarchy);
			Game.Run(i % 2 == 0 ? "press UILayerBackgroundButton.CloseOpenedBRIRIRELLayer" : "key Escape", "wait 1");
			Assert.Equal(-1, Layers.LayerIndex);
			Assert.False(Layers.LayerArray[i].gameObject.activeSelf);
		}
		UnityEngine.SocialPlatforms.Local.ShownUIs.Clear();
		Game.Run("press GMBController.OnLeaderboardClicked");
		Assert.Contains("Leaderboard", UnityEngine.SocialPlatforms.Local.ShownUIs);

		Game.Run("key Escape");
		Assert.Contains("Do you want to quit the game?", Program.Show());
		Game.Run("press Canvas/UITwoButtonPopup(Clone)/m_rightButton");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void WithEnoughEnzymeAHeroIsUnlockedAndLevelledForTheTablesPriceAndItIsSaved()
	{
		string data = Game.Play();
		var heroes = Save.bririrel_heroes;
		var prices = BlSingleton<BRIRIRELDataManager>.Instance;
		Save.resource.enzyme = 1e6;
		Game.Run("wait 1");
		Game.Run("press GMBController.OnHeroClicked", "wait 1");
		double enzyme = Save.resource.enzyme, price = prices.currentHeroRequireCurrency[1];
		Game.Run("press UIHeroLayer.OnButtonClicked", "wait 1");
		Assert.Equal(2, (int)heroes.bririrel_heroes_weaponLevel[1]);
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);

		// The heroes tutorial's closing popup closes the menu; back to it.
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 1", "press GMBController.OnHeroClicked", "wait 1", "press UIHeroLayer.OnSelectAmyButton");
		Assert.Equal(UIHeroLayer.UpgradeState.Unlock, prices.heroUpgradeType[2]);
		enzyme = Save.resource.enzyme; price = prices.currentHeroRequireCurrency[2];
		Game.Run("press UIHeroLayer.OnButtonClicked");
		Assert.True(heroes.bririrel_heroes_opened[2]);
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);

		Game.Run("press UIHeroLayer.OnSelectJasonButton");
		for (int i = 0; i < 30 && prices.heroUpgradeType[1] != UIHeroLayer.UpgradeState.SkillUp; i++) Game.Run("press UIHeroLayer.OnButtonClicked");
		int skill = heroes.bririrel_heroes_skillLevel[1];
		enzyme = Save.resource.enzyme; price = prices.currentHeroRequireCurrency[1];
		Game.Run("press UIHeroLayer.OnButtonClicked");
		Assert.Equal(skill + 1, (int)heroes.bririrel_heroes_skillLevel[1]);
		Assert.Equal(enzyme - price, Save.resource.enzyme, 6);
		int weapon = heroes.bririrel_heroes_weaponLevel[1];

		// The game saves every SynchronizeSaveTimeTerm (60 s); a minute at one frame a second, then a fresh start loads the file.
		Application.targetFrameRate = 1;
		Game.Run("wait 61");
		Program.Boot(data, Program.ShippedData());
		Assert.Equal(weapon, (int)Save.bririrel_heroes.bririrel_heroes_weaponLevel[1]);
		Assert.Equal(skill + 1, (int)Save.bririrel_heroes.bririrel_heroes_skillLevel[1]);
		Assert.True(Save.bririrel_heroes.bririrel_heroes_opened[2]);
	}

	[Fact]
	public void TooLittleEnzymeOrALockedPredecessorRefusesTheUpgradeAndBadgesShowOnlyWhatIsAffordable()
	{
		Game.Play();
		Save.tutorial.Complete(TutorialIdentifier.GuideBRIRIREL_SURVIVORS, true);
		BlSingleton<TutorialExtensionGuideEtc>.Instance.PrepareReset();
		var heroes = Save.bririrel_heroes;
		var badges = Object.FindObjectOfType<UIHeroNotiManager>().GetComponentsInChildren<UIHeroNotiTag>(true);
		Game.Run("press GMBController.OnHeroClicked", "wait 2", "press UIHeroLayer.OnButtonClicked");
		Assert.Equal(1, (int)heroes.bririrel_heroes_weaponLevel[1]);
		Assert.Equal(0, (double)Save.resource.enzyme);
		Assert.DoesNotContain(badges, b => b.gameObject.activeSelf);

		Save.resource.enzyme = 1e6;
		Game.Run("wait 2");
		Assert.Equal(new[] { true, true, false, false, false }, badges.Select(b => b.gameObject.activeSelf));
		Game.Run("press UIHeroLayer.OnSelectKurtButton", "press UIHeroLayer.OnButtonClicked");
		Assert.False(heroes.bririrel_heroes_opened[3]);
		Assert.Equal(1e6, (double)Save.resource.enzyme);
	}
}
