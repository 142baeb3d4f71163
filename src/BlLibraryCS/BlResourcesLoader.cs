/*
 * Loads from the Resources folder using a file list read from the ResourceTable table at
 * construction. A name is looked up to get a path, and Resources.Load is called with that path.
 */
using UnityEngine;

public class BlResourcesLoader : BlTableDirectoryLoader
{
    public static BlResourcesLoader Instance
    {
        get
        {
            return VelmeTo.BlSingletonNoneObject<BlResourcesLoader>.Instance;
        }
    }

    public BlResourcesLoader()
    {
        CreateParser("ResourceTable");
    }

    public override Object Load(string resourceFileName)
    {
        string tempPath;
        FindDirectory(resourceFileName, out tempPath);
        
        Object loadedObject = Resources.Load (tempPath);
        return loadedObject;
    }

    public override string AbsolutePath(string fileName)
    {
        string directory;
        // Returns the table path unchanged, without the prefix the streaming loader adds.
        FindDirectory(fileName, out directory);
        return directory;
    }
}
