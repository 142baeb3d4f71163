/// <summary>
/// A const is copied into its callers at compile time, so a change needs those callers rebuilt.
/// </summary>
public static class GameConstants
{
	// Patch version shipped inside the build (mail report, Parse "patchVersion")
	public const int EmbededPatchVersion = 1;
}
