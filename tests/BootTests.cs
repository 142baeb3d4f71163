/*
 * Each test boots on a fresh data folder from the logo scene and drives the game with typed
 * commands, checking the loaded scene's name and the screen text that Program.Show returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The logo, the loading scene's boot, the login step and the awaken intro, up to the battle scene.
public class BootTests
{
	[Fact]
	public void LogoPlaysThenTheLoadingSceneLoadsTheTablesAndWaitsAtTheLoginStep()
	{
		Game.Boot();
		Assert.Equal("SceneLogo", Application.loadedLevelName);
		Game.Run("wait 4");
		Assert.Equal("SceneLoading", Application.loadedLevelName);
		Assert.True(BlSingleton<HeroDataTableDefinition>.Instance.Initialized);
		Assert.Contains("LoginStep", Program.Show());
	}

	[Fact]
	public void AGuestsFirstStartWatchesTheAwakenIntroThenPlaysTheFirstWave()
	{
		Game.Boot();
		// On this first start, the guest button and then the popup's left button lead into the
		// awaken intro.
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 2");
		Assert.Equal("SceneAwaken", Application.loadedLevelName);
		Game.Run("wait 8");
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.True(BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch);
		// Taps once a second, up to 20 times, until zombies exist, since the battle tutorial's
		// pages hold back the first wave.
		for (int i = 0; i < 20 && Object.FindObjectsOfType<ZombieController>().Length == 0; i++) Game.Run("tap 320 480", "wait 1");
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
		string screen = Program.Show();
		Assert.Contains("text Canvas/UI_Coin/Amount: 0", screen);
		Assert.Contains("text Canvas/ZombieWaveInfo/textWaveInfo: 1 / 10", screen);
	}
}
