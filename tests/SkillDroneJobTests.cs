/*
 * Plays the battle scene through scripted taps and waits, and checks hero skills and reward drones
 * against the save data, the skill effect board and the drone manager. Play and Unlock prepare
 * each test. PlayDrone and TapDrone read the manager's private drone list by reflection to find
 * and tap the single play drone. Waits advance game time, so buff lengths, cooldowns and drone
 * intervals are checked as time windows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Hero skills and reward drones, played through the battle scene.
public class SkillDroneJobTests
{
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }
	static HeroSkillEffectBoard Board { get { return BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance; } }
	static DroneManager Drones { get { return BlSingletonMonoBehaviourObject<DroneManager>.Instance; } }
	static HeroController Hero(HeroScriptData.Identifier id) { return TZSceneHelper.Scene().HeroManager_Get().Hero(id); }

	// Plays into the battle with the survivors' level-up guide done (it blocks the other guides' actions while open).
	static void Play()
	{
		Game.Play();
		BlSingleton<TutorialManager>.Instance.SetState(TutorialIdentifier.GuideGNB_SURVIVORS, TutorialItem.State.Finished);
	}

	// Unlocks the heroes up to the given one as the hero layer's unlock button does (a new hero waits paused until the layer closes and the battle resumes).
	static void Unlock(HeroScriptData.Identifier last)
	{
		// The loop walks the identifier enum from Amy, so every hero declared between Amy and last
		// is opened too; Unlock(Amy) opens Amy alone.
		for (var id = HeroScriptData.Identifier.Amy; id <= last; id++) Save.gnb_heroes.HeroOpened(id, true);
		TZSceneHelper.Scene().HeroManager_Get().AddNewOpenedHero();
		BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
		Game.Run("wait 0.5");
	}

	[Fact]
	public void JasonsSkillTappedOnHimHitsEveryZombieThenCoolsDownUntilReady()
	{
		Play();
		// Shoots at most 100 times until the screen text names Jason's skill, so a missing prompt
		// fails the next assert instead of looping forever.
		for (int i = 0; i < 100 && !Program.Show().Contains("Jason's skill"); i++) Game.ShootNearest();
		Assert.Contains("Jason's skill", Program.Show());
		HeroController jason = Hero(HeroScriptData.Identifier.Jason);
		Assert.Equal(HeroSkill.State.Ready, jason.skill.state);
		// Only attackable zombies are tracked, with their health taken before the tap. At least
		// two are required, so the hit must reach more than one.
		var zombies = TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Where(z => z.AttackPossible()).ToList();
		var health = zombies.ToDictionary(z => z, z => z.health);
		Assert.True(zombies.Count >= 2);

		Game.Tap(jason.PositionInMainCamera().ToVector2().MoveY(0.25f));
		Assert.Equal(HeroSkill.State.UsingSkill, jason.skill.state);
		Game.Run("wait 0.5");
		// A zombie counts as hit when its health fell or its GameObject went inactive.
		Assert.All(zombies, z => Assert.True(z.health < health[z] || !z.gameObject.activeSelf));

		Game.Run("wait 2");
		Assert.Equal(HeroSkill.State.WaitingCoolTime, jason.skill.state);
		var data = Save.hero.Data(HeroScriptData.Identifier.Jason);
		// 2.5 seconds after the tap, the saved remaining cooldown must lie between 290 and 300.
		Assert.InRange(data.skillRemainingCoolTime, 290f, 300f);
		Assert.Contains(": 4:5", Program.Show());
		// Cutting the remaining cooldown to 1 second and waiting 1.5 checks the return to Ready
		// without waiting out the full cooldown.
		data.skillRemainingCoolTime = 1f;
		Game.Run("wait 1.5");
		Assert.Equal(HeroSkill.State.Ready, jason.skill.state);
	}

	[Fact]
	public void BuffSkillsRaiseDamageCriticalAndPenetrationWhileTheyLastWithTheirIcons()
	{
		Play();
		Unlock(HeroScriptData.Identifier.Ed);
		double damage = Hero(HeroScriptData.Identifier.Jason).weaponNew.GetDamageNormal();
		foreach (var id in new[] { HeroScriptData.Identifier.Amy, HeroScriptData.Identifier.Kurt, HeroScriptData.Identifier.Ed }) Hero(id).skill.Use();
		Game.Run("wait 1");
		var buffs = new[] { HeroSkill.Type.IncreaseHeroAttackDamageMultiplier, HeroSkill.Type.IncreaseHeroCriticalChance, HeroSkill.Type.IncreaseHeroPenetrationChance };
		Assert.All(buffs, b => Assert.Equal(5.0, Board.GetValue(b)));
		Assert.All(buffs, b => Assert.True(TZSceneHelper.Scene().skillIconManager.Exists(b)));
		// A board value of 5.0 raises damage by 5 percent: a baseline of 100 must read 105,
		// compared to 6 decimal places.
		Assert.Equal(damage * 1.05, Hero(HeroScriptData.Identifier.Jason).weaponNew.GetDamageNormal(), 6);

		// After 30 seconds every buff's board entry and icon must be gone, and the damage back at
		// the baseline.
		Game.Run("wait 30");
		Assert.All(buffs, b => Assert.False(Board.Exists(b)));
		Assert.All(buffs, b => Assert.False(TZSceneHelper.Scene().skillIconManager.Exists(b)));
		Assert.Equal(damage, Hero(HeroScriptData.Identifier.Jason).weaponNew.GetDamageNormal(), 6);
		// Use() keeps the cooldown state the skill had (it was ready).
		Assert.Equal(HeroSkill.State.Ready, Hero(HeroScriptData.Identifier.Kurt).skill.state);
	}

	[Fact]
	public void LarrysSkillMakesEnzymeCoinsOnTapsAboveTheBarricade()
	{
		Play();
		Unlock(HeroScriptData.Identifier.Larry);
		Hero(HeroScriptData.Identifier.Larry).skill.Use();
		Game.Run("wait 0.5");
		Assert.True(Board.Exists(HeroSkill.Type.GenerateEnzymesWhenTapping));
		double perTap = Board.GetValue(HeroSkill.Type.GenerateEnzymesWhenTapping);
		Assert.True(perTap > 0);
		double enzyme = Save.resource.enzyme;
		// coinList is private, so it is read by reflection. The list object itself is kept, so the
		// count after the taps sees the coins they add.
		var coins = (List<DynamicCoinController>)typeof(DynamicCoinManager).GetField("coinList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TZSceneHelper.Scene().coinManager);
		int before = coins.Count;
		Game.Run("tap 360 1100", "tap 200 1100", "tap 500 1100");
		Assert.True(coins.Count(c => c.Amount == perTap) >= 3, coins.Count + " coins, " + before + " before");
		Game.Run("wait 14");
		// After 14 seconds the coins must have paid in, so enzyme grows by at least three times
		// the per-tap value.
		Assert.True(Save.resource.enzyme >= enzyme + 3 * perTap);
	}

	[Fact]
	public void ADroneAppearsAfterTheIntervalAndItsPresentComesOnATap()
	{
		Play();
		float start = Time.time;
		// Waits in 1-second steps, up to 90, for the first drone. It must then be a single Play
		// drone that came between 40 and 60 seconds after the start.
		for (int i = 0; i < 90 && Drones.DroneCount() == 0; i++) Game.Run("wait 1");
		Assert.Equal(1, Drones.DroneCount(DroneController.Source.Play));
		Assert.InRange(Time.time - start, 40f, 60f);
		Game.Run("wait 3");
		DroneController drone = PlayDrone();
		DroneController.Present present = drone.present;
		double clicks = BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalNPCClickedCount, gold = Save.resource.gold, enzyme = Save.resource.enzyme;
		Game.Tap(drone.transform.position);
		Assert.Equal(DroneController.State.DropBox, drone.state);
		Game.Run("wait 14");
		Assert.Equal(clicks + 1, BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalNPCClickedCount);
		Assert.Equal(0, Drones.DroneCount());
		// Checks the reward by present. Gold and enzyme must raise their resource, and presents
		// from EnzymeWithAd onward open the drone popup. Any other present is a buff, mapped to a
		// skill type by its offset from IncreaseHeroAttackDamageMultiplier plus one: that present
		// gives type value 1 and the next gives 2, so both enums must list the buffs in the same
		// order.
		if (present == DroneController.Present.Gold) Assert.True(Save.resource.gold > gold);
		else if (present == DroneController.Present.Enzyme) Assert.True(Save.resource.enzyme > enzyme);
		else if (present >= DroneController.Present.EnzymeWithAd) Assert.NotNull(Object.FindObjectOfType<UIPopupDrone>());
		else Assert.True(Board.Exists((HeroSkill.Type)(present - DroneController.Present.IncreaseHeroAttackDamageMultiplier + 1)));
	}

	static DroneController PlayDrone()
	{
		// Single throws unless exactly one drone in the private list came from Play, so a second
		// play drone fails the caller.
		var list = (List<DroneController>)typeof(DroneManager).GetField("droneControllerList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Drones);
		return list.Single(d => d.source == DroneController.Source.Play);
	}

	// A play drone with the given present, as DroneManager sends one, flown in and tapped.
	static void TapDrone(DroneController.Present present, float amount, int exponent)
	{
		// Amount and exponent go straight to the manager; the callers' checks scale the amount by
		// ten to the exponent.
		Drones.RequestPlayDrone(present, amount, exponent);
		Game.Run("wait 3");
		Game.Tap(PlayDrone().transform.position);
		Game.Run("wait 1");
	}

	[Fact]
	public void NoDroneComesWithAZeroProbability()
	{
		Play();
		TZSceneHelper.Scene().droneProbability = 0;
		Game.Run("wait 70");
		Assert.Equal(0, Drones.DroneCount());
	}

	[Fact]
	public void DronePresentsGiveEnzymeGoldOrABuffWhoseHeroIsLockedElseTheHerosSkill()
	{
		Play();
		double enzyme = Save.resource.enzyme;
		TapDrone(DroneController.Present.Gold, 3f, 2);
		TapDrone(DroneController.Present.Enzyme, 6f, 3);
		Game.Run("wait 14");
		// Gold is compared as an absolute 300 (3 with exponent 2), so any other gold earned since
		// Play would fail it. Enzyme must grow by at least 6000 (6 with exponent 3).
		Assert.Equal(300, Save.resource.gold, 3);
		Assert.True(Save.resource.enzyme >= enzyme + 6000);

		TapDrone(DroneController.Present.IncreaseHeroCriticalChance, 0, 0);
		Assert.Equal(5.0, Board.GetValue(HeroSkill.Type.IncreaseHeroCriticalChance));
		Assert.True(TZSceneHelper.Scene().skillIconManager.Exists(HeroSkill.Type.IncreaseHeroCriticalChance));

		Unlock(HeroScriptData.Identifier.Amy);
		// With Amy unlocked, the damage multiplier present is expected to start her skill instead
		// of adding the buff directly.
		TapDrone(DroneController.Present.IncreaseHeroAttackDamageMultiplier, 0, 0);
		Assert.Equal(HeroSkill.State.UsingSkill, Hero(HeroScriptData.Identifier.Amy).skill.state);
	}

	[Fact]
	public void AnAdDroneOpensItsPopupThenTheVideoThenTheClaimGivesTheCrystalsAndADeclineGivesNothing()
	{
		Play();
		var npc = BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics;
		int crystals = Save.resource.crystal.Get();
		TapDrone(DroneController.Present.CrystalWidthAd, 5f, 0);
		Assert.NotNull(Object.FindObjectOfType<UIPopupDrone>());
		// Confirming closes the drone popup, counts one watched video ad and opens the reward
		// popup.
		Game.Run("press UIPopupDrone.OnConfirmButtonClicked", "wait 2");
		Assert.Null(Object.FindObjectOfType<UIPopupDrone>());
		Assert.NotNull(Object.FindObjectOfType<UIPopupDroneReward>());
		Assert.Equal(1, npc.totalWatchedVideoAds);
		Game.Run("press UIPopupDroneReward.OnRewardButtonClicked", "wait 14");
		Assert.Null(Object.FindObjectOfType<UIPopupDroneReward>());
		Assert.Equal(crystals + 5, Save.resource.crystal.Get());

		TapDrone(DroneController.Present.CrystalWidthAd, 5f, 0);
		// Closing the popup instead leaves the ad count at 1 and the crystals where the claim left
		// them.
		Game.Run("press UIPopupDrone.OnCloseButtonClicked", "wait 14");
		Assert.Null(Object.FindObjectOfType<UIPopupDroneReward>());
		Assert.Equal(1, npc.totalWatchedVideoAds);
		Assert.Equal(crystals + 5, Save.resource.crystal.Get());
	}
}
