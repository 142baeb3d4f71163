/*
 * Gives one entry point for finding assets across three sources: asset bundles, the Resources
 * folder and streaming assets, each reached through its own singleton loader. Every query comes in
 * two forms. One tries the sources in a fixed order and keeps the first non-null or true answer.
 * The other asks only the source named by a BlAssetsLocation. The fallback order differs between
 * loading, path lookup and existence checks.
 */
using UnityEngine;
using VelmeTo;

public class BlAssetsLoader
{
    public static BlAssetsLoader Instance
    {
        get
        {
            return BlSingletonNoneObject<BlAssetsLoader>.Instance;
        }
    }

    public Object Load(string fileName)
    {
        Object loadObject = null;

        // Order here is asset bundle, Resources, then streaming assets. The bundle loader and the
        // streaming loader's Load both return null, so a loaded object can only come from
        // Resources.
        if (loadObject == null)
        {
            loadObject = BlAssetBundleDataLoader.Instance.Load(fileName);
        }
        if (loadObject == null)
        {
            loadObject = BlResourcesLoader.Instance.Load(fileName);
        }
        if (loadObject == null)
        {
            loadObject = BlStreamingAssetsLoader.Instance.Load(fileName);
        }

        return loadObject;
    }

    public Object Load (string fileName, BlAssetsLocation location)
    {
        Object loadObject = null;

        // A location without a case leaves the result null.
        switch(location)
        {
            case BlAssetsLocation.ResourcesFolder:
                loadObject = BlResourcesLoader.Instance.Load(fileName);
                break;
            case BlAssetsLocation.StreamingFolder:
                loadObject = BlStreamingAssetsLoader.Instance.Load(fileName);
                break;
            case BlAssetsLocation.AssetsBundle:
                loadObject = BlAssetBundleDataLoader.Instance.Load(fileName);
                break;
        }

        return loadObject;
    }

    public string AbsolutePath(string fileName)
    {
        string resultAbsolutePath = null;

        // Order here is streaming assets, Resources, then asset bundle. A file listed in both
        // tables therefore gets the streamingAssetsPath-prefixed path rather than the Resources
        // one.
        if (resultAbsolutePath == null)
        {
            resultAbsolutePath = BlStreamingAssetsLoader.Instance.AbsolutePath(fileName);
        }
        if (resultAbsolutePath == null)
        {
            resultAbsolutePath = BlResourcesLoader.Instance.AbsolutePath(fileName);
        }
        if (resultAbsolutePath == null)
        {
            resultAbsolutePath = BlAssetBundleDataLoader.Instance.AbsolutePath(fileName);
        }

        return resultAbsolutePath;
    }

    public string AbsolutePath(string fileName, BlAssetsLocation location)
    {
        string resultAbsolutePath = null;

        switch (location)
        {
            case BlAssetsLocation.ResourcesFolder:
                resultAbsolutePath = BlResourcesLoader.Instance.AbsolutePath(fileName);
                break;
            case BlAssetsLocation.StreamingFolder:
                resultAbsolutePath = BlStreamingAssetsLoader.Instance.AbsolutePath(fileName);
                break;
            case BlAssetsLocation.AssetsBundle:
                resultAbsolutePath = BlAssetBundleDataLoader.Instance.AbsolutePath(fileName);
                break;
        }

        return resultAbsolutePath;
    }

    public bool IsExist(string fileName)
    {
        bool bIsExist = false;

        // Order here is Resources, asset bundle, then streaming assets; each source is asked only
        // while the answer is still false.
        if (bIsExist == false)
        {
            bIsExist = BlResourcesLoader.Instance.IsExist(fileName);
        }
        if (bIsExist == false)
        {
            bIsExist = BlAssetBundleDataLoader.Instance.IsExist(fileName);
        }
        if (bIsExist == false)
        {
            bIsExist = BlStreamingAssetsLoader.Instance.IsExist(fileName);
        }

        return bIsExist;
    }

    public bool IsExist(string fileName, BlAssetsLocation location)
    {
        bool bIsExist = false;

        // A location without a case answers false.
        switch (location)
        {
            case BlAssetsLocation.ResourcesFolder:
                bIsExist = BlResourcesLoader.Instance.IsExist(fileName);
                break;
            case BlAssetsLocation.StreamingFolder:
                bIsExist = BlStreamingAssetsLoader.Instance.IsExist(fileName);
                break;
            case BlAssetsLocation.AssetsBundle:
                bIsExist = BlAssetBundleDataLoader.Instance.IsExist(fileName);
                break;
        }

        return bIsExist;
    }
}
