using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 4 and 31–37: language reload, Facebook, deep links, ads, analytics, achievements, resources, sound.
public class ServicesJobTests
{
	// The shipped data, with the Korean string and guide files translated in their first row.
	static string KoreanData()
	{
		string copy = Path.Combine(Path.GetTempPath(), "zz-data-" + Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Program.ShippedData(), "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(Program.ShippedData(), file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		File.AppendAllText(Path.Combine(copy, "ScriptData/TapZombie_String/Korean.csv"), "Kor001,안녕하세요\n");
		File.AppendAllText(Path.Combine(copy, "ScriptData/TapZombie_Guide/GuideKorean.csv"), "Kor001,좀비를 쏘세요\n");
		return copy;
	}

	[Fact]
	public void ChangingTheLanguageReloadsTheStringAndGuideTablesInThatLanguageThenReturnsToBattle()
	{
		string data = Game.Play();
		PlayerPrefs.Save();
		EngineHost.SetPaths(data, KoreanData());
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnLangaugeClicked", "wait 1", "press UILanguageContext.OnKoreanButtonClicked", "wait 1");
		Game.Run("wait 3");
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.Equal("Korean", BlSingleton<GameSaveDataManager>.Instance.bririrel_setting.language);
		Assert.Equal("안녕하세요", BlSingleton<StringDataTable>.Instance.Get("Kor001"));
		Assert.Equal("좀비를 쏘세요", BlSingleton<GuideDataTable>.Instance.Get("Kor001"));
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
	}
}
