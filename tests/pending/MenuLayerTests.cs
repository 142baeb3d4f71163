using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Menu layers opened and closed through the GMB button bar (GMBController) and UILayerController, as in ScenePlay.
public class MenuLayerTests
{
	// A menu layer as the 9 UI*Layer menus are: scales up on open, scales down on close, hides itself when closed.
	public class MenuLayer : UILayer
	{
		public UILayerController.BRIRIRELLayer type;
		public override UILayerController.BRIRIRELLayer BRIRIRELType() { return type; }
		protected override SceneAnimation OpenAnimation() { return SceneAnimation.ScaleUp; }
		protected override SceneAnimation CloseAnimation() { return SceneAnimation.ScaleDown; }
		protected override void OnAwake() { m_callBack += (layer, e) => { if (e == EventLayer.Closed) gameObject.SetActive(false); }; }
	}

	GMBController gmb;
	MenuLayer[] layers = new MenuLayer[7];
	UILayerBackgroundButton background;

	static void Frames(int count)
	{
		for (int i = 0; i < count; ++i) EngineHost.Frame();
	}

	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	public MenuLayerTests()
	{
		BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle, true);

		// The battle scene the layers pause while open (its own start-up is not part of this test).
		GameObject sceneObject = new GameObject("Scene");
		sceneObject.SetActive(false);
		typeof(TZSceneHelper).GetField("m_scenePlayManager", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, sceneObject.AddComponent<ScenePlayManager>());

		Canvas canvas = new GameObject("Canvas").AddComponent<Canvas>();

		GameObject layerBackground = new GameObject("UILayerBackground");
		layerBackground.transform.SetParent(canvas.transform);
		background = layerBackground.AddComponent<UILayerBackgroundButton>();

		for (int i = 0; i < layers.Length; ++i)
		{
			layers[i] = Child<MenuLayer>(canvas.transform, "Layer" + i);
			layers[i].type = (UILayerController.BRIRIRELLayer)i;
			layers[i].m_mainCanvas = canvas;
			layers[i].GetComponent<RectTransform>().sizeDelta = new Vector2(640, 960);
		}

		GameObject gmbObject = new GameObject("GMB");
		gmbObject.SetActive(false);
		gmbObject.AddComponent<RectTransform>().sizeDelta = new Vector2(640, 120);
		gmbObject.transform.SetParent(canvas.transform);
		RectTransform[] buttons = new RectTransform[(int)GMBController.BRIRIRELButtonOrder.Max];
		for (int i = 0; i < buttons.Length; ++i)
		{
			UIImageList button = Child<UIImageList>(gmbObject.transform, "Button" + i);
			button.gameObject.AddComponent<Image>();
			button.Images = new Sprite[3];
			buttons[i] = button.rectTransform;
		}
		Child<BRIRIRELExtraIcon>(gmbObject.transform, "Extra");
		GMBScript script = gmbObject.AddComponent<GMBScript>();
		script.layerObjectArray = layers;
		script.layerBackground = layerBackground;
		script.buttonObjectArray = buttons;
		gmb = gmbObject.AddComponent<GMBController>();
		gmbObject.SetActive(true);
		gmb.EnableBRIRIRELUpdate = false;
		Frames(2);
	}

	[Fact]
	public void HeroButtonOpensTheHeroLayerAndTheBackgroundClosesIt()
	{
		UILayerController controller = BlSingleton<UILayerController>.Instance;
		Assert.Equal(-1, controller.LayerIndex);

		gmb.OnHeroClicked();
		Frames(60);

		Assert.Equal(0, controller.LayerIndex);
		Assert.True(controller.IsLayerOpened);
		Assert.Same(layers[0], controller.CurrentLayer);
		Assert.True(layers[0].gameObject.activeSelf);
		Assert.False(controller.IsLayerAnimating);

		background.CloseOpenedBRIRIRELLayer();
		Frames(60);

		Assert.Equal(-1, controller.LayerIndex);
		Assert.False(controller.IsLayerOpened);
		Assert.False(layers[0].gameObject.activeSelf);
	}

	[Fact]
	public void AnotherLayerDoesNotOpenWhileALayerIsStillAnimating()
	{
		UILayerController controller = BlSingleton<UILayerController>.Instance;

		gmb.OnHeroClicked();
		Frames(1);
		Assert.True(controller.IsLayerAnimating);

		gmb.OnMarketClicked();

		Assert.Equal(0, controller.LayerIndex);
		Assert.False(layers[4].gameObject.activeSelf);
	}

	[Fact]
	public void AnotherMenuButtonSwapsTheOpenLayerAndItsOwnButtonClosesIt()
	{
		UILayerController controller = BlSingleton<UILayerController>.Instance;

		gmb.OnHeroClicked();
		Frames(60);
		gmb.OnMarketClicked();
		Frames(60);

		Assert.Equal(4, controller.LayerIndex);
		Assert.False(layers[0].gameObject.activeSelf);
		Assert.True(layers[4].gameObject.activeSelf);

		gmb.OnMarketClicked();
		Frames(60);

		Assert.Equal(-1, controller.LayerIndex);
		Assert.False(layers[4].gameObject.activeSelf);
	}
}
