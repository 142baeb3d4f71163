/// <summary>
/// Names one of three asset sources: the Resources folder, the streaming folder, or an asset
/// bundle.
/// </summary>
public enum BlAssetsLocation
{
    ResourcesFolder,
    StreamingFolder,
    AssetsBundle
}
