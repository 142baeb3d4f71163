/*
 * Loads the string and guide tables from the project's data folder through the game's own startup
 * coroutines. It then checks that keys the UI computes exist and that format strings take their
 * callers' arguments. RunToEnd drives each coroutine by pumping engine frames, and LoadTexts runs
 * the loads in the order each needs.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class StringTextTests
{
	/// <summary>
	/// Sets done only after the wrapped coroutine has finished, which is how RunToEnd knows to stop
	/// pumping.
	/// </summary>
	class Runner : MonoBehaviour
	{
		public bool done;
		public IEnumerator Run(IEnumerator routine) { yield return StartCoroutine(routine); done = true; }
	}

	static void RunToEnd(IEnumerator routine)
	{
		Runner runner = new GameObject("runner").AddComponent<Runner>();
		runner.StartCoroutine(runner.Run(routine));
		// Pumps at most 2000 frames; a coroutine still running after that fails the assert.
		for (int i = 0; i < 2000 && !runner.done; ++i) EngineHost.Frame();
		Assert.True(runner.done);
	}

	static void LoadTexts(string language)
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "ZapZombies.csproj"))) dir = Path.GetDirectoryName(dir);
		EngineHost.Reset();
		EngineHost.SetPaths(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Path.Combine(dir, "data"));
		BlSingleton<GameSaveDataManager>.Instance.gnb_setting.SetLanguage(language);
		RunToEnd(ServerInfo.Instance.InitFromServer());
		// The patch table needs the patch number that InitFromServer sets, and the asset bundle
		// versions come from its records, so these steps must run in this order.
		RunToEnd(BlSingleton<PatchTableDataTable>.Instance.Init(ServerInfo.Instance.PatchNumber));
		AssetBundleHelper.Instance.MakeIndividualAssetBundleVersions(BlSingleton<PatchTableDataTable>.Instance.GetRecordList());
		RunToEnd(BlSingleton<StringDataTable>.Instance.Init(-777));
		RunToEnd(BlSingleton<GuideDataTable>.Instance.Init(-777));
		Assert.Empty(EngineHost.Exceptions);
	}

	static string S(string key) { return BlSingleton<StringDataTable>.Instance.Get(key); }

	[Fact]
	public void ComputedKeysAndFormatsFitTheirCallers()
	{
		LoadTexts("Korean");
		// UIHeroDataView: "her" + (Jason = 1) + 1 is Jason's name, + 13 his skill
		Assert.Equal("제이슨", S(string.Format("her{0:000}", (int)HeroScriptData.Identifier.Jason + 1)));
		Assert.Equal("래리", S(string.Format("her{0:000}", (int)HeroScriptData.Identifier.Larry + 1)));
		Assert.NotEmpty(S(string.Format("her{0:000}", (int)HeroScriptData.Identifier.Larry + 13)));
		// UIImplantCellData: names at category + 6, abilities at category + 29
		for (int i = 29; i <= 50; ++i) Assert.Contains("7", string.Format(S(string.Format("imp{0:000}", i)), "7"));
		for (int i = 19; i <= 33; ++i) Assert.Contains("7", string.Format(S(string.Format("trp{0:000}", i)), "7"));
		// one-argument and two-argument formats show what they are passed
		foreach (string key in new[] { "min003", "min005", "Fcb023", "lab011", "lon004", "bat003" })
			Assert.Contains("7", string.Format(S(key), "7"));
		foreach (string key in new[] { "her032", "her035", "imp066", "itm030", "itm047" })
			Assert.Matches("7.*8|8.*7", string.Format(S(key), "7", "8"));
		// TZLoginProcess: the guest button is not the Facebook one
		Assert.NotEqual(S("Fcb002"), S("Fcb004"));
		// the battle tutorial reads its lines from the guide table
		for (int i = 2; i <= 9; ++i) Assert.NotEmpty(BlSingleton<GuideDataTable>.Instance.Get(string.Format("tut{0:000}", i)));
	}
}
