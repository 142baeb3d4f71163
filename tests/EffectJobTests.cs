/*
 * Most tests play into the battle scene and then watch objects over timed waits: toasts queued
 * through the message manager, the barricade parts as zombies come close, and the boss warning's
 * animation. The Christmas test loads a changed copy of the system table before login and sets the
 * static event flag back at the end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Toast messages, the boss warning, the barricade's shake, the Christmas skin.
public class EffectJobTests
{
	static DynamicMessageController[] Toasts() { return UnityEngine.Object.FindObjectsOfType<DynamicMessageController>(); }

	[Fact]
	public void ToastsOpenOneAtATimeStayTheirTimeThenClose()
	{
		Game.Play();
		// Two toasts are sent together: after 1 s only one controller exists and it shows the
		// first toast; 2.5 s later the second has taken its place, and 3.5 s after that none is
		// left.
		TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Crystal, 5);
		TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Crystal, 7);
		Game.Run("wait 1");
		Assert.Equal(DynamicMessageStatus.Show, Toasts().Single().data.status);
		Assert.Contains("Got 5 crystals from the drone!", Program.Show());
		Assert.DoesNotContain("Got 7 crystals", Program.Show());

		Game.Run("wait 2.5");
		Assert.Contains("Got 7 crystals from the drone!", Program.Show());
		Assert.DoesNotContain("Got 5 crystals", Program.Show());
		Game.Run("wait 3.5");
		Assert.Empty(Toasts());

		// Without the Christmas flag (the shipped SystemDataTable), no snow and the plain drone.
		Assert.False(ChristmasEventManager.IsEventActivated);
		Assert.Null(GameObject.Find("ChristmasSnow"));
		Assert.Equal("Drone", BlSingletonMonoBehaviourObject<DroneManager>.Instance.dronePrefab.name);
	}

	[Fact]
	public void TheBarricadeShakesWithDustOnceZombiesReachIt()
	{
		Game.Play();
		BackgroundBarricadeSubPartController[] parts = UnityEngine.Object.FindObjectsOfType<BackgroundBarricadeSubPartController>();
		Assert.NotEmpty(parts);
		Assert.All(parts, p => Assert.Equal(BackgroundBarricadeSubPartController._State.Normal, p.State));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Barricade Dust");

		// The limit, in world y, is the background's limit offset added to the bottom of the
		// screen's world rectangle; a zombie below it has reached the barricade.
		float limit = UnityEngine.Object.FindObjectOfType<BackgroundScriptData>().zombieLimitPositionFromBottom + BlScreenCoordinate2D.RectWorldCoordinate().Bottom();
		// Polls every 0.1 s, for 100 tries, so at most 10 s.
		for (int i = 0; i < 100 && !UnityEngine.Object.FindObjectsOfType<ZombieController>().Any(z => z.transform.position.y < limit); i++) Game.Run("wait 0.1");
		// A further 0.2 s lets the parts start vibrating and the dust appear before the checks.
		Game.Run("wait 0.2");
		Assert.Contains(parts, p => p.State == BackgroundBarricadeSubPartController._State.Vibrating);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Barricade Dust");
	}

	[Fact]
	public void TheBossWaveStartsWithTheBossWarningWhichGoesAwayAfterItsAnimation()
	{
		Game.Boot();
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 1");
		// Set during the intro, before the battle scene loads, so the scene opens on wave 10, the
		// boss wave.
		BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = 10;
		// The warning object is fetched before the scene change and checked after it.
		GameObject warning = BlSingleton<BossWarningAnimationManager>.Instance.Animation();
		for (int i = 0; i < 300 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 0.1");
		Game.Run("wait 0.1");
		Assert.True(TZSceneHelper.Scene().ZombieManager_Get().waveManager.bossWave);
		Assert.True(warning.activeSelf);
		Assert.True(warning.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("boss"));
		// After a further 1.5 s the warning has turned itself off.
		Game.Run("wait 1.5");
		Assert.False(warning.activeSelf);
	}

	[Fact]
	public void WithTheChristmasFlagOnSnowFallsAndTheChristmasDroneFliesWithItsGiftBox()
	{
		Game.Boot();
		Game.Run("wait 4");
		// A uniquely named temporary file, so the shipped data stays unchanged.
		string csv = Path.Combine(Path.GetTempPath(), "zz-christmas-" + Path.GetRandomFileName() + ".csv");
		File.WriteAllText(csv, File.ReadAllText(Path.Combine(Program.ShippedData(), "ScriptData/TapZombie_System/System.csv")).Replace("ChristmasEvent,0", "ChristmasEvent,1"));
		// Reloaded from a file URI after the boot's table loads and before the guest login, so the
		// battle scene starts with the flag on.
		BlSingleton<SystemDataTable>.Instance.Reload(new Uri(csv).AbsoluteUri);
		Game.Run("wait 0.5", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");

		Assert.True(ChristmasEventManager.IsEventActivated);
		Assert.True(GameObject.Find("ChristmasSnow").activeSelf);
		Assert.Equal("DroneChristmas", BlSingletonMonoBehaviourObject<DroneManager>.Instance.dronePrefab.name);
		BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestPlayDrone(DroneController.Present.Crystal, 1f, 0);
		Game.Run("wait 1");
		Assert.Equal("spriteBox2", GameObject.Find("Drone/Drone Box").GetComponent<SpriteRenderer>().sprite.name);
		// The flag is static; setting it back keeps later tests in the same process from starting
		// with the event on.
		ChristmasEventManager.IsEventActivated = false;
	}
}
