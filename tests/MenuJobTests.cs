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
}
