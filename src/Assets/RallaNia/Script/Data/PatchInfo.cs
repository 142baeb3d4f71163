public static class PatchInfo
{
	// ScriptData/TapZombie_VCT/PatchTable{N}.csv
	public const int EmbededPatchTableNumber = 1;

	// No patch is downloaded at run time: the applied patch is the embedded one.
	public static int AppliedPatchVersion
	{
		get { return GameConstants.EmbededPatchVersion; }
	}
}
