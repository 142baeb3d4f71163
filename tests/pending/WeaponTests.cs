// Pending (issue 8 done-criterion): fires Jason's machine gun at a zombie through the game's own classes.
// Waits for: the engine stand-in (GameObject hierarchy/FindChild, SpriteRenderer, Rigidbody2D, CircleCollider2D,
// Animator, ParticleSystem, Camera.main, placeholder prefabs from Resources.Load, EngineHost.Frames), the save types
// (GameSaveDataManager, StatisticsDataManager) and the data tables (BRIRIRELDataManager, HeroDataTableDefinition).
// Written before those landed: expect to adjust the scene set-up once it compiles.
using UnityEngine;
using Xunit;

public class WeaponTests
{
	[Fact]
	public void MachineGunShotLowersTheZombiesHealthByTheComputedDamage()
	{
		var heroData = BlSingleton<BRIRIRELDataManager>.Instance;
		heroData.heroDataWeapon = new BRIRIRELHeroDataWeapon[6];
		heroData.heroDataWeapon[1] = new BRIRIRELHeroDataWeapon();
		heroData.heroDataWeapon[1].data = new HeroDataTableCharactersRecord(1, 5f, 1, 0, 0); // 5 x 10^1
		BlSingleton<GameSaveDataManager>.Instance.resource.ammo = 0;

		var capsules = new GameObject("EffectCapsuleManager").AddComponent<EffectCapsuleManager>();
		EffectCapsuleManager.CurrentActiveEffectCapsuleManager = capsules;
		var zombieManager = new GameObject("ZombieManager").AddComponent<ZombieManager>();
		var hero = new GameObject("Jason").AddComponent<HeroController>();
		hero.scriptData = hero.gameObject.AddComponent<HeroScriptData>();
		hero.scriptData.identifier = HeroScriptData.Identifier.Jason;
		hero.modelTransform = new GameObject("_3DData").transform;
		var weapon = WeaponNewController.Generate<WeaponNewMachinegunController>(hero, zombieManager);
		weapon.numberPanelColorArray = new[] { Color.white, Color.white, Color.white };

		var zombie = new GameObject("Zombie").AddComponent<ZombieController>();
		zombie.attribute = new ZombieAttribute();
		zombie.attribute.grapihcRecord = new ZombieDataTableGraphicRecord();
		zombie.health = zombie.initialHealth = 1000;
		zombie.Delegator += (sender, e, data) => { };

		double expected = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
		weapon.Fire(WeaponNewControllerAttackInfo.Source.Auto, zombie);
		EngineHost.Frames(2f);

		Assert.Equal(50.0, expected, 6);
		Assert.Equal(1000 - expected, zombie.health, 6);
	}
}
