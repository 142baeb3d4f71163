/*
 * Resolves paths under streaming assets from the StreamingAssetsTable file list. It never loads
 * objects: Load always returns null.
 */
using UnityEngine;

public class BlStreamingAssetsLoader : BlTableDirectoryLoader
{
    public static BlStreamingAssetsLoader Instance
    {
        get
        {
            return VelmeTo.BlSingletonNoneObject<BlStreamingAssetsLoader>.Instance;
        }
    }

    public BlStreamingAssetsLoader()
    {
        CreateParser("StreamingAssetsTable");
    }

    public override Object Load(string fileName)
    {
        return null;
    }

    public override string AbsolutePath(string resourceFileName)
    {
        string directory = null;
        FindDirectory(resourceFileName, out directory);
        
        if( directory != null )
        {
            // Plain concatenation: an entry of /Data/a.bytes becomes streamingAssetsPath followed
            // by /Data/a.bytes. No separator is added, so the entry itself has to supply it.
            directory = Application.streamingAssetsPath + directory;
        }

        return directory;
    }
}
