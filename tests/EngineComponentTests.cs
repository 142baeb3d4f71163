using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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

		Assert.Equal("FF7F003F", half.ToHexStringRGBA());
	}

	[Fact]
	public void ScreenshotTextureEncodesToAPngOfItsSize()
	{
		// TZFacebookManager.TakeScreenshot: an RGB24 texture the size of the clip rect, ReadPixels from the screen, EncodeToPNG.
		Texture2D tex = new Texture2D(37, 21, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, 37, 21), 0, 0);
		byte[] png = tex.EncodeToPNG();

		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
		Assert.Equal(37, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
		Assert.Equal(21, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
		Assert.Equal(Crc(png, 12, 17), ReadBE(png, 29));

		// TZNoticeLoader keeps such PNGs; loading one back gives the same image.
		Texture2D back = new Texture2D(1, 1);
		Assert.True(back.LoadImage(png));
		Assert.Equal(21, back.height);
		Assert.Equal(png, back.EncodeToPNG());
	}

	static uint ReadBE(byte[] b, int o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }
	static uint Crc(byte[] b, int o, int n)
	{
		uint c = 0xFFFFFFFFu;
		for (int i = o; i < o + n; i++) { c ^= b[i]; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; }
		return c ^ 0xFFFFFFFFu;
	}
}
