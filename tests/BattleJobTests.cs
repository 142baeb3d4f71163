using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Waves, tap to shoot, coins; played from the start through the player's commands.
public class BattleJobTests
{
	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	// Taps (or only waits) until the condition holds; false when it never did.
	static bool Until(Func<bool> condition, int steps, bool tap = true)
	{
		// The condition is checked before each step, and each step adds 0.25 s of game time, so
		// 200 steps allow at most 50 s. Without tap, "#" runs in the tap's place.
		for (int i = 0; i < steps && !condition(); i++) Game.Run(tap ? "tap 320 480" : "#", "wait 0.25");
		return condition();
	}

	// A veteran Jason: his weapon level raised as the hero layer's level-up does.
	static void StrongJason(int level)
	{
		Save.gnb_heroes.gnb_heroes_weaponLevel[1] = level;
		// The reload comes after the write so the data built from the save takes the new level.
		BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
	}

	// The first wave's zombies come from the tier-1 row of the stage table; clearing it advances the wave, which the autosave writes.
	[Fact]
	public void ClearingAWaveOfTableZombiesAdvancesTheWaveAndTheAutosaveKeepsIt()
	{
		Game.Play();
		var zombie = UnityEngine.Object.FindObjectsOfType<ZombieController>()[0];
		Assert.Contains(zombie.attribute.zombieGraphicIdentifier, new[] { 2, 3, 4 });
		// The tier-1 normal wave's 300 health is shared by its 8 to 12 zombies, each share rounded
		// up: 11 zombies give ceil(27.27) = 28.
		Assert.Contains(Math.Round(zombie.attribute.TotalHealth()), Enumerable.Range(8, 5).Select(n => Math.Ceiling(300.0 / n)));
		Assert.True(Until(() => Save.stage.currentWave == 2, 200));
		Assert.Contains("textWaveInfo: 2 / 10", Program.Show());

		var saved = new GameSaveDataBlock();
		// The save file is read afresh at each step, without taps, for up to 62.5 s, until the
		// autosave has written wave 2.
		Assert.True(Until(() => saved.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(Save.FilePath())) && saved.stage.currentWave >= 2, 250, false));
	}

	// The boss wave warns; a boss not killed in 30 s flees to the tier's normal waves; the retry button brings it
	// back; killing it plays the new-level transition into the next tier.
	[Fact]
	public void TheBossWarnsFleesAfterItsTimeComesBackOnRetryAndItsDeathOpensTheNextTier()
	{
		Game.Play();
		// (the survivors and skill guides are done: while open, each holds every other action, the retry button's too)
		BlSingleton<TutorialManager>.Instance.SetState(TutorialIdentifier.GuideGNB_SURVIVORS, TutorialItem.State.Finished);
		BlSingleton<TutorialManager>.Instance.SetState(TutorialIdentifier.GuideBattle_AmySkill, TutorialItem.State.Finished);
		Save.stage.currentWave = 9;
		// Wave 9 plus the next-wave step gives wave 10, the tier's last of ten and its boss wave.
		Game.Run("press ScenePlayManager.PrepareNextWave true");
		Assert.Equal(10, (int)Save.stage.currentWave);
		Assert.True(BlSingleton<BossWarningAnimationManager>.Instance.Animation().activeSelf);
		Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<ZombieController>().Any(z => z.attribute.zombieType == ZombieAttribute.ZombieType.Boss), 20, false));

		// 31 s passes the boss's 30 s limit.
		Game.Run("wait 31");
		Assert.Equal(GameSaveDataStage.BossState.Flee, Save.stage.bossState);
		Assert.Equal(10, Save.stage.bossFleeWave);
		Assert.NotEqual(10, (int)Save.stage.currentWave);
		// (the battle tutorial shows the retry button from the second wave after the flee)
		StrongJason(60);
		var retry = GameObject.Find("Canvas/ZombieWaveInfo").transform.Find("BossRetryButton").gameObject;
		Assert.True(Until(() => retry.activeInHierarchy, 120));
		Assert.Contains("ZombieWaveInfo/BossRetryButton", Program.Show());

		// (the boss guides' popups, read as a player would)
		for (int i = 0; i < 3 && Program.Show().Contains("UIOneButtonPopup(Clone)/m_button"); i++) Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 0.5");
		Game.Run("press Canvas/ZombieWaveInfo/BossRetryButton");
		Assert.Equal(GameSaveDataStage.BossState.Normal, Save.stage.bossState);
		Assert.Equal(10, (int)Save.stage.currentWave);
		Assert.DoesNotContain("BossRetryButton", Program.Show());

		var background = UnityEngine.Object.FindObjectOfType<BackgroundManager>();
		int coins = 0;
		// Coins fly off and vanish, so the most seen at once is kept. The background leaving
		// Nornaml marks the transition.
		Assert.True(Until(() => (coins = Math.Max(coins, UnityEngine.Object.FindObjectsOfType<DynamicCoinController>().Length)) > 0 && background.state != BackgroundManager.State.Nornaml, 120));
		Assert.True(coins >= 10, "a boss drops 10-15 coins: " + coins);
		// Without taps, this allows up to 10 s for the transition to reach tier 2.
		Assert.True(Until(() => Save.stage.currentTier == 2, 40, false));
		Assert.Equal(1, (int)Save.stage.currentWave);
	}

	// A fled boss keeps the player on the tier's normal waves, counting them, until the retry; no retry button shows before a flee.
	[Fact]
	public void AfterTheFleeOnlyNormalWavesOfTheTierComeAndNoRetryButtonShowsBefore()
	{
		Game.Play();
		Assert.DoesNotContain("BossRetryButton", Program.Show());

		Save.stage.bossState = GameSaveDataStage.BossState.Flee;
		Save.stage.bossFleeWave = 10;
		StrongJason(60);
		for (int count = 1; count <= 3; count++)
		{
			Assert.True(Until(() => Save.stage.fleeStateContinuousWaveCount == count, 120));
			Assert.Equal(ZombieDataTableStageRecordWaveInfo.WaveType.Normal, ZombieDataTableStageRecordWaveInfo.GetWaveType((int)Save.stage.currentWave));
			Assert.Equal(1, (int)Save.stage.currentTier);
		}
	}

	// A tap makes Jason's machine gun fire: zombies lose health in steps of the damage computed from his table row, and damage numbers show it.
	[Fact]
	public void ATapFiresJasonsMachineGunForTheComputedDamageWithDamageNumbers()
	{
		Game.Play();
		double damage = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
		Assert.True(damage > 0);
		var zombies = UnityEngine.Object.FindObjectsOfType<ZombieController>();
		Assert.True(Until(() => zombies.Any(z => z.health < z.attribute.TotalHealth()), 8));
		var hit = zombies.Where(z => z.health < z.attribute.TotalHealth()).ToArray();
		foreach (var z in hit)
		{
			double lost = z.attribute.TotalHealth() - z.health;
			// A loss that is not a whole number of shots must contain a harder hit, counted as at
			// least 1.5 shots.
			Assert.True(Math.Abs(lost / damage - Math.Round(lost / damage)) < 1e-6 || lost >= damage * 1.5, "lost " + lost);
		}
		Assert.Contains("SpriteStringPanel(Clone)(Clone): " + BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(damage), Program.Show());
		// (a number rises and fades for 0.3 s, then goes back to its pool)
		Game.Run("wait 1");
		Assert.DoesNotContain("SpriteStringPanel", Program.Show());
	}

	// A penetrating bullet goes on to the zombie behind in its line. Jason's table chances (critical, penetration) set to 0,
	// a shot hits only the first; with the penetration buff of Ed's top skill level (100 %), the one behind loses the same damage.
	[Fact]
	public void WithThePenetrationBuffAShotAlsoHitsTheZombieBehind()
	{
		string shipped = Game.DataCopy();
		string define = Path.Combine(shipped, "ScriptData/TapZombie_Heroes/HeroDefine.csv");
		// If the row's text ever differs, Replace leaves the file unchanged and the chances stay
		// as shipped.
		File.WriteAllText(define, File.ReadAllText(define).Replace("1,1,0.1,1.5,30,300,10,5,5,", "1,1,0.1,1.5,30,300,10,0,0,"));
		Game.Play(shipped);
		Func<ZombieController[]> onScreen = () => UnityEngine.Object.FindObjectsOfType<ZombieController>().Where(z => z.AttackPossible()).ToArray();
		Assert.True(Until(() => onScreen().Length >= 2, 40, false));
		ZombieController first = onScreen()[0], behind = onScreen()[1];

		// (the two in a line above Jason's gun, or the second aside; the others away; a shot's loss for each)
		Vector3 jason = TZSceneHelper.Scene().HeroManager_Get().Hero(0).WeaponPosition();
		Func<float, double[]> shot = aside =>
		{
			// Every zombie goes off the line first, so only the two placed below can be hit.
			foreach (var z in onScreen()) z.zombieTransform.position = new Vector3(jason.x + 3, jason.y + 7, 0);
			first.zombieTransform.position = new Vector3(jason.x, jason.y + 4, 0);
			behind.zombieTransform.position = new Vector3(jason.x + aside, jason.y + 5.5f, 0);
			double[] before = { first.health, behind.health };
			Game.Run("tap 320 480", "wait 0.5");
			return new[] { Math.Round(before[0] - first.health, 6), Math.Round(before[1] - behind.health, 6) };
		};
		double damage = Math.Round(WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason), 6);
		Assert.Equal(new[] { damage, 0 }, shot(0));
		BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(HeroSkill.Type.IncreaseHeroPenetrationChance, 30, BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Ed, 20).value);
		Assert.Equal(new[] { damage, damage }, shot(0));
		// The zombie behind sits 1.5 right of and 1.5 above the first, so it is atan(1.5 / 1.5) =
		// 45° off the line.
		Assert.Equal(0, shot(1.5f)[1]); // (out of the bullet's line, ~45° off)
	}

	// The other heroes fire on their own, each with the weapon the hero holds; Jason fires only on taps.
	[Fact]
	public void HeroesOtherThanJasonAutoFireTheirOwnWeapons()
	{
		Game.Play();
		// As in StrongJason, index 1 is Jason's, and 2 to 5 open the other four heroes.
		for (int i = 2; i <= 5; i++) Save.gnb_heroes.gnb_heroes_opened[i] = true;
		var heroes = TZSceneHelper.Scene().HeroManager_Get();
		heroes.AddNewOpenedHero();
		Game.Run("press ScenePlayManager.PopupDisabled", "wait 0.5");
		// Counts are taken after the new heroes join and before any untapped time passes.
		var full = Enumerable.Range(0, 5).Select(i => heroes.Hero(i).weaponNew.remainingBulletCount).ToArray();
		Game.Run("wait 10");

		Type[] weapons = { typeof(WeaponNewMachinegunController), typeof(WeaponNewSniperRifle), typeof(WeaponNewCrossbowController), typeof(WeaponNewFlameThrowerControllerNew), typeof(WeaponNewGatlingController) };
		for (int i = 0; i < 5; i++) Assert.IsType(weapons[i], heroes.Hero(i).weaponNew);
		Assert.Equal(full[0], heroes.Hero(0).weaponNew.remainingBulletCount);
		for (int i = 1; i < 5; i++) Assert.True(heroes.Hero(i).weaponNew.remainingBulletCount < full[i], heroes.Hero(i).scriptData.identifier + " did not fire");
	}

	// The damage rules: the lab's first upgrade raises every shot by its percentage; a critical hit is at least the normal damage.
	[Fact]
	public void LabUpgradeRaisesTheDamageAndACriticalHitsHarder()
	{
		Game.Play();
		double normal = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
		var jason = TZSceneHelper.Scene().HeroManager_Get().Hero(0).weaponNew;
		// Critical damage must exceed normal by at least one. The 1e-9 absorbs floating-point
		// rounding.
		for (int i = 0; i < 20; i++) Assert.True(jason.GetDamageCritical() >= normal + 1 - 1e-9);

		Save.gnb_lab.GNB_Lab_UpgradeLevel[0] = 3;
		BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
		double percent = BlSingleton<GNBDataManager>.Instance.labData[0].data.ValueFinal();
		Assert.True(percent > 0);
		// A lab percentage of 10 would make the damage normal × 1.1, compared to 6 decimals.
		Assert.Equal(normal * (1 + percent / 100.0), WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason), 6);
	}

	// Killed zombies drop enzyme coins that fly to the HUD; when the first wave is cleared the saved enzyme and the
	// HUD counter hold the wave table's reward (60, split evenly over the wave's 8–12 zombies, rounded up).
	[Fact]
	public void KilledZombiesDropCoinsThatFlyToTheHudAndAddTheWaveReward()
	{
		Game.Play();
		bool flying = false;
		// Until's result is dropped. The assignment records whether an enzyme coin was ever seen.
		Until(() => (flying = UnityEngine.Object.FindObjectsOfType<DynamicCoinController>().Any(c => c.coinType == DynamicCoinController.CoinType.Enzyme)), 100);
		Assert.True(flying);
		Assert.True(Until(() => Save.stage.currentWave == 2, 200));
		// Coins still flying have not yet been added, so the enzyme is read once none are left.
		Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<DynamicCoinController>().Length == 0, 40, false));

		double enzyme = Save.resource.enzyme;
		// Totals are n × ceil(60 / n) for n = 8..12: 64, 63, 60, 66 or 60.
		Assert.True(Enumerable.Range(8, 5).Select(n => n * Math.Ceiling(60.0 / n)).Contains(enzyme), "enzyme " + enzyme);
		Assert.Contains("text Canvas/UI_Coin/Amount: " + BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(enzyme), Program.Show());
	}
}
