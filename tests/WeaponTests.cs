// Pending (issue 8 done-criterion): needs ZombieController, HeroController and the WeaponNew* classes in the build, which
// wait for the save types and a few engine/SDK members of other parts. Passed in a trial merge of every helper branch.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	[Fact]
	public void MachineGunShotLowersTheZombiesHealthByTheComputedDamage()
	{
		EngineHost.Reset();
		string root = RepoRoot();
		EngineHost.SetPaths(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Path.Combine(root, "data"));
		foreach (string line in File.ReadAllLines(Path.Combine(root, "data", "Resources", "ResourceTable.csv")))
			if (line.Contains(".wav,")) EngineHost.Prefabs[line.Substring(line.IndexOf(',') + 1)] = new AudioClip();
		foreach (string effect in new[] { "bullet01", "Prefab/Fire_small_wrapper", "Prefab/WeaponNewMachinegunBulletEffect", "Prefab/Damage_general" })
		{
			var prefab = new GameObject(effect);
			prefab.AddComponent<ParticleSystem>();
			EngineHost.Prefabs[effect] = prefab;
		}
		var tables = BlSingleton<BRIRIRELDataManager>.Instance;
		tables.heroDataWeapon = new BRIRIRELHeroDataWeapon[6];
		tables.heroDataWeapon[1] = new BRIRIRELHeroDataWeapon();
		tables.heroDataWeapon[1].data = new HeroDataTableCharactersRecord(1, 5f, 1, 0, 0); // 5 x 10^1
		BlSingleton<GameSaveDataManager>.Instance.resource.ammo = 0;

		var mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		var heroCamera = new GameObject("HeroCamera");
		heroCamera.tag = "HeroCamera";
		heroCamera.AddComponent<Camera>();
		EffectCapsuleManager.CurrentActiveEffectCapsuleManager = new GameObject("EffectCapsuleManager").AddComponent<EffectCapsuleManager>();
		var zombieManager = new GameObject("ZombieManager").AddComponent<ZombieManager>();

		var heroObject = new GameObject("Jason");
		new GameObject("_3DData").transform.SetParent(heroObject.transform);
		var hero = heroObject.AddComponent<HeroController>();
		hero.scriptData = heroObject.AddComponent<HeroScriptData>();
		hero.scriptData.identifier = HeroScriptData.Identifier.Jason;
		var weapon = WeaponNewController.Generate<WeaponNewMachinegunController>(hero, zombieManager);
		weapon.numberPanelColorArray = new[] { Color.white, Color.white, Color.white };

		var zombie = NewZombie();
		zombie.attribute = new ZombieAttribute();
		zombie.attribute.grapihcRecord = new ZombieDataTableGraphicRecord(1, "Zombie01", 1, "", 1f, 1f, 10f);
		zombie.attribute.healthValue = 1f;
		zombie.attribute.healthExponent = 3;
		zombie.health = zombie.initialHealth = zombie.attribute.TotalHealth();
		zombie.Delegator += (sender, e, data) => { };

		EngineHost.Frame(); // the scripts' Start
		hero.scriptData.definitionRecord = new HeroDataTableDefinitionRecord(1, 0.1f, 0.1f, 1f, 30, 10f, 5f, 0f, 0f, 0f, 0f, 0f, 0f, 10f, 0f, 0f, 0f, 0f);
		double expected = WeaponNewController.GetDamageNormal(HeroScriptData.Identifier.Jason);
		weapon.Fire(WeaponNewControllerAttackInfo.Source.Auto, zombie);
		EngineHost.Frames(2f);

		Assert.Equal(50.0, expected, 6);
		Assert.Equal(1000 - expected, zombie.health, 6);
	}

	static ZombieController NewZombie()
	{
		var zombieObject = new GameObject("Zombie");
		Child(zombieObject, "Sprite").AddComponent<SpriteRenderer>();
		var hpBar = Child(zombieObject, "HpBar");
		Child(hpBar, "Background").AddComponent<SpriteRenderer>();
		Child(hpBar, "Foreground").AddComponent<SpriteRenderer>();
		Child(zombieObject, "Shadow").AddComponent<SpriteRenderer>();
		Child(zombieObject, "Model").AddComponent<Animator>();
		zombieObject.AddComponent<Rigidbody2D>();
		zombieObject.AddComponent<CircleCollider2D>();
		return zombieObject.AddComponent<ZombieController>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "ZapZombies.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
