using System.IO;
using Xunit;

public class ResourceListTests
{
	[Fact]
	public void FileListMakerWritesEachFileOfAFolderWithItsPathUnderResources()
	{
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string resources = Path.Combine(root, "Assets", "Resources");
		Directory.CreateDirectory(Path.Combine(resources, "Prefab"));
		File.WriteAllText(Path.Combine(resources, "Prefab", "BoomEffect.prefab"), "");
		File.WriteAllText(Path.Combine(resources, "Prefab", "BoomEffect.prefab.meta"), "");
		string list = Path.Combine(root, "ResourceTable");

		new BlCsvFileListMaker().MakeFile(resources, list, BlCsvFileListMaker.BlOption.Optimize_ResourcesFolder);

		string[] lines = File.ReadAllLines(list + ".csv");
		Assert.Equal(2, lines.Length);
		Assert.Equal("FileName,FileDirectory", lines[0]);
		Assert.Equal("BoomEffect.prefab,Prefab/BoomEffect", lines[1]);
	}
}
