using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Pending: BlCSVParser is excluded until AssetBundleHelper (another helper's part) lands.
public class CsvParserLoopTests
{
	[Fact]
	public void BlCSVParserParsesCsvTextInItsCoroutineAcrossFramesThenDestroysItself()
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		EngineHost.SetPaths(dir, Path.Combine(dir, "shipped"));
		var parser = BlCSVParser.Create();
		var rows = new List<string>();
		parser.Delegator += (sender, e, record) => rows.Add(e + ":" + string.Join("|", record.dataArray));

		parser.StartCoroutine(parser.ParseCSVTextAssetCoroutine("Test.csv", "Name,Hp\nZombie,10\nBoss,500", 1));
		Assert.Equal(new[] { "TransferringHeader:Name|Hp" }, rows);
		EngineHost.Frames(0.2f);

		Assert.Equal(new[] { "TransferringHeader:Name|Hp", "TransferringRecord:Zombie|10", "TransferringRecord:Boss|500" }, rows);
		Assert.True(parser == null);
	}
}
