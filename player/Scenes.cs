// The scenes of Zap Zombies, as the player stands in for the engine's scene files: for each scene name the scripts
// load, the root objects with the project's own components that the scripts expect there, and only those.
// Everything else (prefabs, named children, serialized references) comes from the engine stand-in's blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Build order: the first scene is the one the player starts with.
	public static readonly string[] Names = { "SceneLogo", "SceneLoading", "SceneAwaken", "ScenePlay", "ReloadDataAsync" };

	public static void Build(string name)
	{
		Camera("Main Camera", "MainCamera");
		switch (name)
		{
			case "SceneLogo":
				Root("SceneLogo", typeof(Animator), typeof(SceneLogoManager));
				break;
			case "SceneLoading":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				// The damage number prefab the weapons pool.
				EngineHost.Prefabs["Prefab/ObbenorUI_SpriteStringPanel"] = Font((BlUISpriteStringPanel)EngineHost.Placeholder(typeof(BlUISpriteStringPanel), "ObbenorUI_SpriteStringPanel")).gameObject;
				// The zombie prefab the memory pool clones is tagged as the pool looks it up.
				Root("SceneLoadingManager", typeof(SceneLoadingManager)).GetComponent<SceneLoadingManager>().zombieMemoryInfo.basePrefab.tag = "Zombie";
				break;
			case "SceneAwaken":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				// The intro cut: its controller plays the intro clip, then rests in "Finish State".
				var intro = new RuntimeAnimatorController { defaultState = "Intro", animationClips = new[] { new AnimationClip { name = "Intro", length = 6f } } };
				intro.transitionsOnEnd["Intro"] = "Finish State";
				Root("UIAwakenScene", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = intro;
				GameObject.Find("UIAwakenScene").AddComponent<UIAwakenScene>();
				break;
			case "ScenePlay":
				Camera("Hero Camera", "HeroCamera");
				ScenePlay();
				break;
			case "ReloadDataAsync":
				Root("SceneDataAsync", typeof(SceneDataAsync));
				break;
			default:
				throw new ArgumentException("no scene " + name);
		}
	}

	// The battle scene: the scene manager with the managers it looks up among its children, and the canvas with the
	// objects the scripts find by name.
	static void ScenePlay()
	{
		GameObject canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas));
		Counter(Child(canvas, "UI_Coin", typeof(UI_CoinController)));
		Counter(Child(canvas, "UI_Gold", typeof(UI_GoldController)));
		Counter(Child(canvas, "UI_Crystal", typeof(UI_CrystalController)));
		Child(canvas, "ZombieWaveInfo", typeof(ZombieHealthBarController));
		Menu(canvas);
		foreach (string name in new[] { "InfoBottomBackground", "InfoBottomTapDamage", "InfoBottomCDPS", "InfoBottomSkillCoolTime", "IconBackground" })
			Child(canvas, name, typeof(RectTransform));

		// The managers under the scene manager start first, the scene manager last (as the game's script order has it).
		Component[] managers = {
			Root("HeroManager", typeof(HeroManager)).GetComponent<HeroManager>(),
			Root("ZombieManager", typeof(ZombieManager)).GetComponent<ZombieManager>(),
			Root("DynamicCoinManager", typeof(DynamicCoinManager)).GetComponent<DynamicCoinManager>(),
			Root("SkillIconManager", typeof(SkillIconManager)).GetComponent<SkillIconManager>(),
		};
		Hold(managers[0], "heroPrefabList", 5);
		((HeroManager)managers[0]).weaponDamageNumberColorList = new[] { Color.white, Color.yellow, Color.red };
		Hold(managers[3], "iconSpriteArray", 5);
		Hold(managers[2], "coinSpriteArray", 3);
		Font(((HeroManager)managers[0]).skillCoolTimePanelPrefab.GetComponent<BlUISpriteStringPanel>());
		Drones();
		Root("DynamicMessageManager", typeof(DynamicMessageManager));
		GameObject scene = EngineHost.Blank("ScenePlayManager");
		scene.tag = "Scene";
		foreach (Component manager in managers) manager.transform.SetParent(scene.transform, false);
		scene.AddComponent<ScenePlayManager>();
	}

	static GameObject Root(string name, params Type[] components)
	{
		GameObject go = EngineHost.Blank(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static Component Child(GameObject parent, string name, Type component)
	{
		GameObject go = EngineHost.Blank(name);
		if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent(component);
	}

	// The menu layers (in UILayerController.BRIRIRELLayer order), their background, and the bottom button bar (GMB).
	static void Menu(GameObject canvas)
	{
		Type[] layerTypes = { typeof(UIHeroLayer), typeof(UILaboratoryLayer), typeof(UIMineFactoryLayer), typeof(UIImplantLayer), typeof(UIItemShopLayer), typeof(UISettingLayer), typeof(UITrophyLayer) };
		string[] layerNames = { "UIHero", "UILaboratory", "UIMine", "UIImplant", "UIItemShop", "UISetting", "UITrophy" };
		var layers = new UILayer[layerTypes.Length];
		for (int i = 0; i < layers.Length; i++) layers[i] = (UILayer)Child(canvas, layerNames[i], layerTypes[i]);
		GameObject background = Child(canvas, "UILayerBackground", typeof(UILayerBackgroundButton)).gameObject;

		GameObject gmb = EngineHost.Blank("GMB");
		gmb.AddComponent<RectTransform>();
		gmb.transform.SetParent(canvas.transform, false);
		var buttons = new RectTransform[(int)GMBController.BRIRIRELButtonOrder.Max];
		string[] icons = { "IconHero", "IconResearch", "IconMine", "IconImplant", "IconShop", "IconExtra", "IconSetting", "IconTrophy", "IconLeaderBoard" };
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = (UIImageList)Child(gmb, icons[i], typeof(UIImageList));
			Hold(button, "Images", 3);
			buttons[i] = button.GetComponent<RectTransform>();
		}
		Child(gmb, "Extra", typeof(BRIRIRELExtraIcon));
		GMBScript script = gmb.AddComponent<GMBScript>();
		script.layerObjectArray = layers;
		script.layerBackground = background;
		script.buttonObjectArray = buttons;
		gmb.AddComponent<GMBController>();
	}

	// A HUD counter: its amount is drawn by a sprite-string panel whose font holds the characters of the game's numbers.
	static void Counter(Component counter)
	{
		var panel = (BlUISpriteStringPanel)Child(counter.gameObject, "Amount", typeof(BlUISpriteStringPanel));
		panel.parentIsCanvas = true;
		panel.spriteCharDataArray = "0123456789.,-+/:%KMBTabcdefghijklmnopqrstuvwxyz".ToCharArray();
		Hold(panel, "spriteArray", panel.spriteCharDataArray.Length);
	}

	// The reward drone prefabs DroneManager loads: the body (flying, emptied) and box (closed, open; Christmas closed, open) sprites.
	static void Drones()
	{
		foreach (string name in new[] { "Drone", "DroneChristmas" })
		{
			var drone = (DroneController)EngineHost.Placeholder(typeof(DroneController), name);
			Hold(drone, "spriteBody", 2);
			Hold(drone, "spriteBox", 4);
			EngineHost.Prefabs["Object/Drone/_Prefab/" + name] = drone.gameObject;
		}
	}

	// A sprite-string panel's font: the characters of the game's numbers.
	static BlUISpriteStringPanel Font(BlUISpriteStringPanel panel)
	{
		panel.spriteCharDataArray = "0123456789.,-+/:%KMBTabcdefghijklmnopqrstuvwxyz".ToCharArray();
		Hold(panel, "spriteArray", panel.spriteCharDataArray.Length);
		return panel;
	}

	// A serialized array of the scene that holds the given number of blank placeholders.
	static void Hold(Component owner, string field, int count)
	{
		var f = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		var array = Array.CreateInstance(f.FieldType.GetElementType(), count);
		for (int i = 0; i < count; i++) array.SetValue(EngineHost.Placeholder(f.FieldType.GetElementType(), field + i), i);
		f.SetValue(owner, array);
	}

	static void Camera(string name, string tag)
	{
		var go = new GameObject(name);
		go.tag = tag;
		var camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		go.transform.position = new Vector3(0, 0, -10);
	}

	// A type of the game or of the engine stand-in, by its name.
	public static Type FindType(string name)
	{
		return new[] { typeof(ScenePlayManager).Assembly, typeof(GameObject).Assembly }
			.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name)).FirstOrDefault(t => t != null);
	}
}
