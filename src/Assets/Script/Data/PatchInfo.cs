/// <summary>
/// AppliedPatchVersion reads ServerInfo on every access and caches nothing.
/// </summary>
public static class PatchInfo
{
	// ScriptData/TapZombie_VCT/PatchTable{N}.csv
	public const int EmbededPatchTableNumber = 1;

	// The patch that the loading scene applied (ServerInfo's answer).
	public static int AppliedPatchVersion
	{
		get { return ServerInfo.Instance.PatchNumber; }
	}
}
