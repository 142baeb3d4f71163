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
		// Every scene gets the orthographic main camera, even an unknown name, which then throws
		// below.
		Camera("Main Camera", "MainCamera", true);
		switch (name)
		{
			case "SceneLogo":
				Root("SceneLogo", typeof(Animator), typeof(SceneLogoManager));
				break;
			case "SceneLoading":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				OfflineEnzymePrefab();
				TwoButtonPopup();
				// The loading scene's memory pools clone the damage-number prefab already.
				DamageNumbers();
				// The zombie prefab the memory pool clones is tagged as the pool looks it up.
				Root("SceneLoadingManager", typeof(SceneLoadingManager)).GetComponent<SceneLoadingManager>().zombieMemoryInfo.basePrefab.tag = "Zombie";
				break;
			case "SceneAwaken":
				Root("Canvas", typeof(RectTransform), typeof(Canvas));
				// The intro cut: its controller plays the intro clip, then rests in "Finish State".
				var intro = new RuntimeAnimatorController { defaultState = "Intro", animationClips = new[] { new AnimationClip { name = "Intro", length = 6f } } };
				// When the 6-second intro clip ends, the controller moves to "Finish State" and
				// stays there.
				intro.transitionsOnEnd["Intro"] = "Finish State";
				Root("UIAwakenScene", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = intro;
				// The script is added only after the controller is set, so it never sees the
				// animator without it.
				GameObject.Find("UIAwakenScene").AddComponent<UIAwakenScene>();
				break;
			case "ScenePlay":
				// The heroes' 3D models stand a few tenths of a unit before a perspective camera, at the bottom of the view.
				Camera("Hero Camera", "HeroCamera", false);
				ScenePlay();
				Barricade();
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
		BossRetryButton((ZombieHealthBarController)Child(canvas, "ZombieWaveInfo", typeof(ZombieHealthBarController)));
		Menu(canvas);
		HeroBadges(canvas);
		Root("TZSoomla", typeof(TZSoomla));
		Root("TZReviewLeadController", typeof(TZReviewLeadController));
		Prefab("Prefab/UISocialButton", typeof(RectTransform), typeof(UISocialButton));
		DronePrefab("Prefab/PictureDrone", typeof(PictureDroneController));
		DronePrefab("Object/Drone/_Prefab/Drone", typeof(DroneController));
		Root("TZDeeplinkGiftController", typeof(TZDeeplinkGiftController));
		SocialPopup();
		Root("ChristmasSnow", typeof(ParticleSystem), typeof(ChristmasSnowEffect));
		DronePrefab("Object/Drone/_Prefab/DroneChristmas", typeof(DroneController));
		foreach (string name in new[] { "InfoBottomBackground", "InfoBottomTapDamage", "InfoBottomCDPS", "InfoBottomSkillCoolTime", "IconBackground" })
			Child(canvas, name, typeof(RectTransform));

		// The managers under the scene manager start first, the scene manager last (as the game's script order has it).
		Component[] managers = {
			Root("HeroManager", typeof(HeroManager)).GetComponent<HeroManager>(),
			Root("ZombieManager", typeof(ZombieManager)).GetComponent<ZombieManager>(),
			Root("DynamicCoinManager", typeof(DynamicCoinManager)).GetComponent<DynamicCoinManager>(),
			Root("SkillIconManager", typeof(SkillIconManager)).GetComponent<SkillIconManager>(),
			Root("DynamicMessageManager", typeof(DynamicMessageManager)).GetComponent<DynamicMessageManager>(),
		};
		// Five hero prefabs, matching the five hero badges, select taps and hero text types.
		Hold(managers[0], "heroPrefabList", 5);
		((HeroManager)managers[0]).weaponDamageNumberColorList = new[] { Color.white, Color.yellow, Color.red }; // auto, tap, critical
		// The HeroManager array holds three colors, one each for auto, tap and critical.
		Hold(managers[3], "iconSpriteArray", 15);
		Hold(managers[2], "coinSpriteArray", 3); // enzyme, gold, crystal
		DamageNumbers();
		Font(((HeroManager)managers[0]).skillCoolTimePanelPrefab.GetComponent<BlUISpriteStringPanel>());
		Toasts((DynamicMessageManager)managers[4]);
		GameObject scene = EngineHost.Blank("ScenePlayManager");
		scene.tag = "Scene";
		// worldPositionStays false keeps each manager's local transform as it was made.
		foreach (Component manager in managers) manager.transform.SetParent(scene.transform, false);
		// The scene manager is added last, once every manager sits under it, so it finds them
		// among its children when it wakes.
		scene.AddComponent<ScenePlayManager>();
	}

	// The two-button popup (login, quit): its title and context texts first (UIPopupTwoButton takes the second text as
	// its context), then its left and right buttons with their labels.
	static void TwoButtonPopup()
	{
		GameObject popup = Prefab("Prefab/UITwoButtonPopup", typeof(RectTransform));
		foreach (string name in new[] { "m_popupTitleText", "m_contextText" }) Part(popup, name, typeof(Text));
		foreach (string name in new[] { "m_leftButton", "m_rightButton" })
		{
			GameObject button = Part(popup, name, typeof(RectTransform)).gameObject;
			Part(button, "Text", typeof(Text));
			button.AddComponent<Button>();
			button.AddComponent<UILayerButton>();
		}
	}

	// A prefab the scripts load by its Resources path, holding the given components.
	static GameObject Prefab(string path, params Type[] components)
	{
		// The placeholder takes the last path segment as its name: "Prefab/UISocialButton" gives
		// "UISocialButton"; a path without '/' keeps its whole text.
		var prefab = (GameObject)EngineHost.Placeholder(typeof(GameObject), path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type t in components) prefab.AddComponent(t);
		// A path registered again replaces the earlier prefab.
		EngineHost.Prefabs[path] = prefab;
		return prefab;
	}

	// A drone prefab with its body and box sprites (closed, open; and the Christmas pair).
	static void DronePrefab(string path, Type type)
	{
		Component drone = Prefab(path, type).GetComponent(type);
		Hold(drone, "spriteBody", 2);
		Hold(drone, "spriteBox", 4);
	}

	// The Facebook friends popup: the layer's serialized parts as its children (texts, select-all toggle, the send and invite
	// buttons with their labels, the friend table). The table user holds the table on its own object, points back to the
	// layer (not to blank children of its own, which would wake as a second popup and a table without a user) and clones
	// its friend cells from a prefab of their own.
	static void SocialPopup()
	{
		var layer = Prefab("Prefab/UISocialFriend", typeof(RectTransform), typeof(UIPopupSocialLayer)).GetComponent<UIPopupSocialLayer>();
		UIPopupSocialTableUser user = layer.tableUser;
		// The blank placeholders are destroyed before the fields are pointed at the layer, its own
		// table and a new cell prefab.
		foreach (Component blank in new Component[] { user.m_layer, user.m_table, user.m_cellPrefab.transform }) UnityEngine.Object.DestroyImmediate(blank.gameObject);
		user.m_layer = layer;
		user.m_table = user.gameObject.AddComponent<BlTable>();
		user.m_cellPrefab = (GameObject)EngineHost.Placeholder(typeof(GameObject), "UISocialFriendCell");
		foreach (UILayerButton button in layer.GetComponentsInChildren<UILayerButton>(true)) Part(button.gameObject, "Text", typeof(Text));
	}

	// A child of a prefab, holding the given component.
	static Component Part(GameObject parent, string name, Type component)
	{
		var go = (GameObject)EngineHost.Placeholder(typeof(GameObject), name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(parent.transform, false);
		// Part has already added a RectTransform, so asking for one returns that instead of adding
		// another.
		return component == typeof(RectTransform) ? go.GetComponent<RectTransform>() : go.AddComponent(component);
	}

	// The cloud save's synchronize popup (a prefab): each save summary is a text of two lines.
	public static void SynchronizePopup()
	{
		var popup = (UIPopupSynchronize)EngineHost.Placeholder(typeof(UIPopupSynchronize), "UISynchronizePopup");
		foreach (string field in new[] { "m_clientText", "m_cloudText" })
		{
			// The fields are private, hence reflection; if a field is renamed, GetField returns
			// null and this line throws.
			var summary = (Component)typeof(UIPopupSynchronize).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(popup);
			for (int i = 0; i < 2; i++) ((Component)EngineHost.Placeholder(typeof(Text), "Text" + i)).transform.SetParent(summary.transform, false);
		}
		EngineHost.Prefabs["Prefab/UISynchronizePopup"] = popup.gameObject;
	}

	static GameObject Root(string name, params Type[] components)
	{
		GameObject go = EngineHost.Blank(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static Component Child(GameObject parent, string name, Type component)
	{
		return Part(parent, name).AddComponent(component);
	}

	static GameObject Part(GameObject parent, string name)
	{
		GameObject go = EngineHost.Blank(name);
		// Children of canvas objects get a RectTransform; children of plain roots keep a plain
		// Transform.
		if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// What a prefab's widgets find among their children: the two texts of a double text or a double-text button.
	static void Content(GameObject root)
	{
		foreach (Component c in root.GetComponentsInChildren<Component>(true))
			if (c is UIDoubleText || c is UIDoubleTextButton)
				for (int i = c.GetComponentsInChildren<Text>(true).Length; i < 2; i++) Child(c.gameObject, "Text" + i, typeof(Text));
	}

	// The item shop's and the implant layer's content: their tables with the cell prefabs, the implant explanation.
	static void ShopContent(UILayer[] layers)
	{
		// Indexes follow Menu's layer order: 4 is the item shop, 3 the implant layer.
		GameObject shop = Child(layers[4].gameObject, "Table", typeof(BlTable)).gameObject;
		var user = shop.AddComponent<UIItemShopTableUser>();
		user.m_cellItemDataPrefab = CellPrefab("ItemCell", typeof(UIItemCellData), 2);
		user.m_cellGemDataPrefab = CellPrefab("GemCell", typeof(UIGemsCellData), 3);
		Hold(Field<UIImageList>(user, "m_itemImageList"), "Images", 15);
		Hold(Field<UIImageList>(user, "m_crystalImageList"), "Images", 6);

		GameObject implant = layers[3].gameObject;
		var table = Child(implant, "Table", typeof(UIImplantTableUser));
		table.gameObject.AddComponent<BlTable>();
		Hold(table.gameObject.AddComponent<UIImageList>(), "Images", 22);
		((UIImplantTableUser)table).m_implantCellPrefab = CellPrefab("ImplantCell", typeof(UIImplantCellData), 2);
		Child(implant, "Explain", typeof(UIImplantExplain));
	}

	// A cell prefab (kept under an inactive holder, so it never runs): its images and two texts (name, explanation)
	// before its script's own parts. Not blank: a cell holds only the script it was made with.
	static GameObject CellPrefab(string name, Type script, int images)
	{
		var holder = new GameObject(name + "Prefab");
		// An inactive holder keeps the cell and everything under it from waking.
		holder.SetActive(false);
		var prefab = new GameObject(name, typeof(RectTransform));
		prefab.transform.SetParent(holder.transform, false);
		prefab.AddComponent<Image>();
		// The first image is on the cell itself, so images = 2 looks up only Image1 as a child.
		for (int i = 1; i < images; i++) prefab.transform.Find("Image" + i).gameObject.AddComponent<Image>();
		foreach (string text in new[] { "Name", "Explain" }) prefab.transform.Find(text).gameObject.AddComponent<Text>();
		Component cell = prefab.AddComponent(script);
		// Its serialized parts (buttons, tags, texts, effects) as children of the prefab.
		foreach (var f in script.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(cell) == null)
				f.SetValue(cell, Child(prefab, f.Name, f.FieldType));
		// Runs after the script's parts exist, so double texts among them also get their two
		// texts.
		Content(prefab);
		return prefab;
	}

	static T Field<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
	}

	// Live parts of a prefab under its owner, one per component type, set in the owner's serialized field (an array, or one part).
	static Component[] Parts(Component owner, string field, params Type[] types)
	{
		// Children are named type name plus index, so five taps give UIHeroSelectTap0 to
		// UIHeroSelectTap4.
		var parts = types.Select((t, i) => Child(owner.gameObject, t.Name + i, t)).ToArray();
		var f = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		// A field that is not an array takes only the first part.
		if (!f.FieldType.IsArray) f.SetValue(owner, parts[0]);
		else
		{
			// A typed array is needed because a Component[] cannot be stored in a field such as
			// UIHeroSelectTap[]; Array.Copy casts each element.
			var array = Array.CreateInstance(f.FieldType.GetElementType(), parts.Length);
			Array.Copy(parts, array, parts.Length);
			f.SetValue(owner, array);
		}
		return parts;
	}

	// The layers' prefab content: hero tabs and texts, the research cells, the mine cell, the implant layer's awaken panel.
	static void LayerContent(UILayer[] layers)
	{
		var hero = (UIHeroLayer)layers[0];
		// The inner call makes the select controller, the outer call its five taps.
		Parts(Parts(hero, "m_heroSelectController", typeof(UIHeroSelectController))[0], "m_heroSelectTaps", Enumerable.Repeat(typeof(UIHeroSelectTap), 5).ToArray());
		Parts(hero.m_heroDataView, "m_heroTextData", typeof(UIHeroDataJason), typeof(UIHeroDataAmy), typeof(UIHeroDataKurt), typeof(UIHeroDataEd), typeof(UIHeroDataLarry));
		var lab = layers[1].gameObject.AddComponent<UILaboratoryCellController>();
		foreach (Component cell in Parts(lab, "m_cellList", typeof(UILaboratoryZombiesCell), typeof(UILaboratoryMarkmanshipCell), typeof(UILaboratoryWeaponsCell), typeof(UILaboratoryEnzymesCell)))
		{
			Child(cell.gameObject, "Button", typeof(UIDoubleTextButton));
			Child(cell.gameObject, "LevelUpEffect", typeof(UILaboratoryLevelUpEffect));
		}
		Child(layers[3].gameObject, "UIAwaken", typeof(UIAwakenLayer));
		var mine = Child(layers[2].gameObject, "GoldCell", typeof(UIMineGoldCell)).gameObject;
		foreach (Type t in new[] { typeof(UIMineTapCursor), typeof(UIMineTapEffectManager) }) Child(mine, t.Name, t);
		// Its tap area: an image whose event trigger hands the cell's rect to the tap handler when a touch begins over it.
		mine.AddComponent<Image>();
		var tap = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown };
		// The event data is ignored; the handler always gets the cell's own rect.
		tap.callback.AddListener(data => mine.GetComponent<UIMineGoldCell>().OnMineTapButtonClicked(mine.GetComponent<RectTransform>()));
		mine.AddComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(tap);
		Settings(layers[5].gameObject);
		Hold(((UISettingLayer)layers[5]).m_titleImage, "Images", 6);
		Trophies(layers[6].gameObject);
		layers[6].gameObject.AddComponent<UIDynamicCurrencyController>().m_crystalPoolManager = CrystalPool(layers[6].gameObject);
	}

	// The menu layers (in UILayerController.GNBLayer order), their background, and the bottom button bar (GMB).
	static void Menu(GameObject canvas)
	{
		Type[] layerTypes = { typeof(UIHeroLayer), typeof(UILaboratoryLayer), typeof(UIMineFactoryLayer), typeof(UIImplantLayer), typeof(UIItemShopLayer), typeof(UISettingLayer), typeof(UITrophyLayer) };
		// Must stay the same length and order as layerTypes; LayerContent and ShopContent index by
		// it: 0 hero, 1 laboratory, 2 mine, 3 implant, 4 item shop, 5 setting, 6 trophy.
		string[] layerNames = { "UIHero", "UILaboratory", "UIMine", "UIImplant", "UIItemShop", "UISetting", "UITrophy" };
		var layers = new UILayer[layerTypes.Length];
		// Built inactive, so that their scripts wake to their content.
		for (int i = 0; i < layers.Length; i++)
		{
			GameObject go = EngineHost.Blank(layerNames[i]);
			go.AddComponent<RectTransform>();
			// Deactivated before the layer script is added, so the script does not wake until its
			// content is built and the layer is switched on below.
			go.SetActive(false);
			go.transform.SetParent(canvas.transform, false);
			layers[i] = (UILayer)go.AddComponent(layerTypes[i]);
		}
		LayerContent(layers);
		ShopContent(layers);
		// The item shop stays as the scene holds it, closed: its table wakes when it first opens, in the running scene.
		foreach (UILayer layer in layers) { Content(layer.gameObject); layer.gameObject.SetActive(!(layer is UIItemShopLayer)); }
		GameObject background = Child(canvas, "UILayerBackground", typeof(UILayerBackgroundButton)).gameObject;

		GameObject gmb = EngineHost.Blank("GMB");
		gmb.AddComponent<RectTransform>();
		gmb.transform.SetParent(canvas.transform, false);
		// One button per GNBButtonOrder value below Max; icons must name at least that many, or
		// the loop throws IndexOutOfRangeException.
		var buttons = new RectTransform[(int)GMBController.GNBButtonOrder.Max];
		string[] icons = { "IconHero", "IconResearch", "IconMine", "IconImplant", "IconShop", "IconExtra", "IconSetting", "IconTrophy", "IconLeaderBoard" };
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = (UIImageList)Child(gmb, icons[i], typeof(UIImageList));
			Hold(button, "Images", 3);
			buttons[i] = button.GetComponent<RectTransform>();
		}
		ExtraIcon(Child(gmb, "Extra", typeof(RectTransform)).gameObject).AddComponent<GNBExtraIcon>();
		foreach (Type t in new[] { typeof(GNBLaboratoryRequireMessage), typeof(GNBMineFactoryRequireMessage) })
		{
			GameObject message = Child(gmb, t.Name, typeof(RectTransform)).gameObject;
			Child(message, "Text", typeof(Text));
			message.AddComponent(t);
		}
		GMBScript script = gmb.AddComponent<GMBScript>();
		script.layerObjectArray = layers;
		script.layerBackground = background;
		script.buttonObjectArray = buttons;
		gmb.AddComponent<GMBController>();
	}

	// The toast messages' prefab: a panel with its image, text and animator.
	static void Toasts(DynamicMessageManager manager)
	{
		var toast = (DynamicMessageController)EngineHost.Placeholder(typeof(DynamicMessageController), "DynamicMessage");
		toast.gameObject.AddComponent<RectTransform>();
		toast.m_messageImage = toast.gameObject.AddComponent<UIImageText>();
		toast.m_animator = toast.gameObject.AddComponent<UISpriteAnimator>();
		manager.m_controllerPrefab = toast.gameObject;
	}

	// The background prefabs: the zombies' limit line at the barricade and their lane's sides, the barricade's parts; the invisible wall's box.
	static void Barricade()
	{
		// Tiers run from 1 to PrefabCount inclusive, one background prefab for each.
		for (int tier = 1; tier <= BlSingleton<StageDataTable>.Instance.PrefabCount(); tier++)
		{
			var background = (BackgroundController)EngineHost.Placeholder(typeof(BackgroundController), "Background");
			var limits = background.gameObject.AddComponent<BackgroundScriptData>();
			// Zombies stop 7 units above the bottom, inside a lane 3 units either side of the
			// center, 6 wide in all.
			limits.zombieLimitPositionFromBottom = 7f;
			limits.zombieLimitPositionLeftFromCenter = limits.zombieLimitPositionRightFromCenter = 3f;
			var barricade = background.gameObject.AddComponent<BackgroundBarricadeController>();
			Hold(barricade, "spriteArray", 3);
			// Two tiers sharing a file name leave only the later prefab registered.
			EngineHost.Prefabs["Object/Background/Prefab/" + BlSingleton<StageDataTable>.Instance.Get(tier).fileName] = background.gameObject;
		}
		GameObject wall = (GameObject)EngineHost.Placeholder(typeof(GameObject), "invisibleWallPrefab");
		wall.AddComponent<BoxCollider2D>();
		// A BackgroundManager must already be in the scene; otherwise FindObjectOfType returns
		// null and the assignment throws.
		UnityEngine.Object.FindObjectOfType<BackgroundManager>().invisibleWallPrefab = wall;
	}

	// The hero upgrade badges beside the battle: one tag per hero, shown by UIHeroNotiManager when an upgrade is affordable.
	// Each tag's sprite animator is on the tag itself, not on a blank child: the manager slides the tag in and out with it
	// and hides the tag through the animator's object when the slide out ends.
	static void HeroBadges(GameObject canvas)
	{
		GameObject badges = Child(canvas, "UIHeroNoti", typeof(RectTransform)).gameObject;
		for (int i = 0; i < 5; i++)
		{
			var tag = (UIHeroNotiTag)Child(badges, "UIHeroNotiTag" + i, typeof(UIHeroNotiTag));
			// The placeholder child's animator is removed and the private field is pointed at a
			// new one on the tag itself.
			UnityEngine.Object.DestroyImmediate(tag.SpriteAnimator.gameObject);
			typeof(UIHeroNotiTag).GetField("m_spriteAnimator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tag, tag.gameObject.AddComponent<UISpriteAnimator>());
		}
		badges.AddComponent<UIHeroNotiManager>();
	}

	// The extra button's fold-out: a mask over the icons it moves (setting, trophy, leaderboard).
	static GameObject ExtraIcon(GameObject extra)
	{
		GameObject mask = Child(extra, "Mask", typeof(Mask)).gameObject;
		for (int i = 0; i < 3; i++) Child(mask, "Icon" + i, typeof(GNBIconAnimation));
		return extra;
	}

	// The pool of flying crystals, cloned from a crystal prefab.
	static UIDynamicCurrencyPoolManager CrystalPool(GameObject layer)
	{
		var pool = (UIDynamicCurrencyPoolManager)Child(layer, "CrystalPool", typeof(UIDynamicCurrencyPoolManager));
		pool.m_crystalPrefab = ((Component)EngineHost.Placeholder(typeof(UIDynamicCrystal), "UIDynamicCrystal")).gameObject;
		return pool;
	}

	// The offline-enzyme widget (Resources Prefab/UIOfflineEnzyme): its button image and the glow image it fades.
	static void OfflineEnzymePrefab()
	{
		var prefab = (GameObject)EngineHost.Placeholder(typeof(GameObject), "UIOfflineEnzyme");
		prefab.AddComponent<RectTransform>();
		prefab.AddComponent<Image>();
		((Component)EngineHost.Placeholder(typeof(Image), "Glow")).transform.SetParent(prefab.transform, false);
		EngineHost.Prefabs["Prefab/UIOfflineEnzyme"] = prefab;
	}

	// The setting layer's pages in UISettingLayer.ContextType order: options (sound, music, push checkboxes and the
	// buttons whose texts it sets), the guide (help pages and the support button), language, statistics, Facebook, cheat.
	static void Settings(GameObject layer)
	{
		GameObject options = Part(layer, "Setting");
		var buttons = new UILayerButton[7];
		// The first three are the checkboxes, the other four plain buttons; the cast needs
		// UICheckBoxWithSubImage to be a UILayerButton.
		for (int i = 0; i < 7; i++) buttons[i] = (UILayerButton)Awoken(options, "Button" + i, i < 3 ? typeof(UICheckBoxWithSubImage) : typeof(UILayerButton));
		// The layer is still inactive here, so the context wakes only after its seven buttons are
		// set.
		typeof(UISettingContext).GetField("m_settingButtons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(options.AddComponent<UISettingContext>(), buttons);
		GameObject guide = Part(layer, "Guide");
		GameObject scroll = Part(guide, "Scroll");
		scroll.AddComponent<Mask>();
		GameObject pages = Part(scroll, "GuideObject");
		for (int i = 0; i < 20; i++) Child(pages, "Text" + i, typeof(Text));
		Awoken(pages, "SupportButton", typeof(UILayerButton));
		pages.AddComponent<UIGuideObject>();
		scroll.AddComponent<UIScrollLayer>();
		guide.AddComponent<UIGuideContext>();
		Child(layer, "Language", typeof(UILanguageContext));
		Child(layer, "Statistics", typeof(UIAnalyticsContext));
		GameObject facebook = Part(layer, "Facebook");
		GameObject share = Part(facebook, "ShareImage");
		GameObject heroes = Part(share, "Heroes"), figures = Part(share, "Figures");
		for (int i = 0; i < 5; i++) Child(heroes, "Hero" + i, typeof(UIImageText));
		for (int i = 0; i < 8; i++) Child(figures, "Figure" + i, typeof(UIDoubleText));
		heroes.AddComponent<UIImageTextList>();
		figures.AddComponent<UIDoubleTextList>();
		share.AddComponent<UIShareImage>();
		facebook.AddComponent<UIFacebookContext>();
		GameObject cheat = Part(layer, "Cheat");
		Child(cheat, "Stage", typeof(UICheatStage));
		Child(cheat, "Wave", typeof(UICheatWave));
		GameObject list = Part(cheat, "List");
		Child(list, "Statistics", typeof(UICheatStatistics));
		list.AddComponent<UIScrollLayer>();
		cheat.AddComponent<UISettingInterface>();
	}

	// A button already awake (its text found) when the page that reads it wakes.
	static Component Awoken(GameObject parent, string name, Type component)
	{
		// Made as a root, outside the inactive layer, so it wakes here; only then does it move
		// under its page.
		Component c = Root(name, typeof(RectTransform), component).GetComponent(component);
		c.transform.SetParent(parent.transform, false);
		return c;
	}

	// The trophy list: a table whose cells (cloned from the cell prefab) hold the stars, the progress slider and the reward button.
	static void Trophies(GameObject layer)
	{
		var user = (UITrophyTableUser)Child(layer, "Table", typeof(UITrophyTableUser));
		var cell = (GameObject)EngineHost.Placeholder(typeof(GameObject), "UITrophyCell");
		cell.AddComponent<RectTransform>();
		foreach (Type part in new[] { typeof(UITrophyAchievementImage), typeof(BlImageSlider), typeof(UILayerButton) })
			((Component)EngineHost.Placeholder(part, part.Name)).transform.SetParent(cell.transform, false);
		cell.AddComponent<UITrophyCellData>();
		user.m_cellTrophyDataPrefab = cell;
		user.gameObject.AddComponent<BlTable>();
	}

	// A HUD counter: its amount is drawn by a sprite-string panel whose font holds the characters of the game's numbers.
	static void Counter(Component counter)
	{
		Font((BlUISpriteStringPanel)Child(counter.gameObject, "Amount", typeof(BlUISpriteStringPanel))).parentIsCanvas = true;
	}

	// The wave info's retry button, shown while the boss has fled; a click calls the boss back.
	static void BossRetryButton(ZombieHealthBarController waveInfo)
	{
		var button = (Button)Child(waveInfo.gameObject, "BossRetryButton", typeof(Button));
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(waveInfo.OnBossRetryButtonClick);
	}

	// The damage-number prefab the weapons pool (loaded by path): a sprite-string panel with the digits' font.
	static void DamageNumbers()
	{
		var panel = Font((BlUISpriteStringPanel)EngineHost.Placeholder(typeof(BlUISpriteStringPanel), "ObbenorUI_SpriteStringPanel"));
		EngineHost.Prefabs["Prefab/ObbenorUI_SpriteStringPanel"] = panel.gameObject;
	}

	// A sprite-string panel's font: the characters of the game's numbers.
	static BlUISpriteStringPanel Font(BlUISpriteStringPanel panel)
	{
		panel.spriteCharDataArray = "0123456789.,-+/:%KMBTabcdefghijklmnopqrstuvwxyz".ToCharArray();
		// One sprite per character: 10 digits, 7 signs, 4 suffixes and 26 letters make 47.
		Hold(panel, "spriteArray", panel.spriteCharDataArray.Length);
		return panel;
	}

	// A serialized array of the scene that holds the given number of blank placeholders.
	static void Hold(Component owner, string field, int count)
	{
		var f = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		// The field must be an array: GetElementType gives null for anything else and
		// CreateInstance throws. Placeholders are named field plus index, such as spriteBody0 and
		// spriteBody1.
		var array = Array.CreateInstance(f.FieldType.GetElementType(), count);
		for (int i = 0; i < count; i++) array.SetValue(EngineHost.Placeholder(f.FieldType.GetElementType(), field + i), i);
		f.SetValue(owner, array);
	}

	static void Camera(string name, string tag, bool orthographic)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<Camera>().orthographic = orthographic;
		// Both cameras stand at z = -10, looking toward the origin.
		go.transform.position = new Vector3(0, 0, -10);
	}

	// A type of the game or of the engine stand-in, by its name.
	public static Type FindType(string name)
	{
		return new[] { typeof(ScenePlayManager).Assembly, typeof(GameObject).Assembly }
			.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name)).FirstOrDefault(t => t != null);
	}
}
