/*
 * Serves as the asset-bundle source in the loader chain and is reached through a shared singleton.
 * It finds nothing: Load and AbsolutePath return null and IsExist returns false, so BlAssetsLoader
 * always moves on to its next source.
 */
using UnityEngine;
using VelmeTo;

public class BlAssetBundleDataLoader : BlDataLoader
{
    public static BlAssetBundleDataLoader Instance
    {
        get
        {
            return BlSingletonNoneObject<BlAssetBundleDataLoader>.Instance;
        }
    }

    public override Object  Load            (string fileName)           { return null; }
    public override string  AbsolutePath    (string fileName)           { return null; }
    public override bool    IsExist         (string resourceFileName)   { return false; }
}
