/*
 * xUnit makes a new instance for each test, so the constructor's reset gives each test a fresh
 * engine host. The tests check the image slider's clamping and reporting, and the colour helper's
 * hex output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineComponentTests
{
	public EngineComponentTests()
	{
		EngineHost.Reset();
	}

	[Fact]
	public void ImageSliderFillsItsForegroundAndReportsEachChange()
	{
		var root = new GameObject("Slider");
		// The root stays inactive until its children are wired, because Unity runs Awake for a
		// component added to an inactive object only when that object is activated.
		root.SetActive(false);
		var slider = root.AddComponent<BlImageSlider>();
		GameObject Child(string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(root.transform);
			if (name == "Text") go.AddComponent<Text>(); else go.AddComponent<Image>();
			return go;
		}
		// The Inspector wiring of the prefab.
		slider.m_foreGround = Child("Foreground");
		slider.m_backGround = Child("Background");
		slider.m_textObject = Child("Text");
		slider.m_maskImageObject = Child("MaskImage");
		slider.m_maskImageObject.AddComponent<Mask>();
		root.SetActive(true);
		var reported = new List<float>();
		slider.onValueChanged.AddListener(reported.Add);

		slider.Value = 0.25f;
		// 1.7 is clamped to 1 and reported; 3 also clamps to 1, which is no change, so nothing
		// more is reported.
		slider.Value = 1.7f;
		slider.Value = 3f;

		Assert.Equal(new[] { 0.25f, 1f }, reported);
		Assert.Equal(1f, slider.Slider.fillAmount);
	}

	[Fact]
	public void GameColorsWriteTheRichTextHexThatUIAwakenLayerEmbeds()
	{
		// UIAwakenLayer builds "<color=#RRGGBBAA>" from a line colour; BlColorHelper.Create(color, a) swaps the alpha.
		Color half = BlColorHelper.Create(BlColorHelper.Create(1f, 0.5f, 0f), 0.25f);

		// Each channel is scaled by 255 and truncated: 0.5 gives 127, hex 7F, and alpha 0.25 gives
		// 63, hex 3F.
		Assert.Equal("FF7F003F", half.ToHexStringRGBA());
	}

}
