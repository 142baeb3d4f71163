/*
 * Reads CSV text from the streaming assets folder inside a coroutine and hands it to a callback as
 * a TextAsset. The single shared instance is created on first access. It also maps each asset
 * bundle name to the number of the last patch record that listed it as changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// CSV tables ship as files under Application.streamingAssetsPath (ScriptData/...), not packed in asset bundles.
public class AssetBundleHelper
{
    static AssetBundleHelper instance;

    public static AssetBundleHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetBundleHelper();
            }
            return instance;
        }
    }

    // asset bundle name -> version of the last patch that changed it
    Dictionary<string, int> individualAssetBundleVersions = new Dictionary<string, int>();

    public IEnumerator LoadCSV(string assetBundleName, int version, Action<TextAsset> onLoaded)
    {
        string path = Path.Combine(Application.streamingAssetsPath, assetBundleName);
        TextAsset result = null;

        // Paths with a scheme, such as those inside an Android package, cannot be read with File,
        // so they are fetched through WWW and the coroutine waits for that request.
        if (path.Contains("://"))
        {
            WWW csvWWW = new WWW(path);
            yield return csvWWW;
            if (csvWWW.error == null)
            {
                result = new TextAsset(csvWWW.text);
            }
            else
            {
                Debug.LogError("AssetBundleHelper.LoadCSV: no file " + path);
            }
        }
        else if (File.Exists(path))
        {
            result = new TextAsset(File.ReadAllText(path));
        }
        else
        {
            Debug.LogError("AssetBundleHelper.LoadCSV: no file " + path);
        }

        // onLoaded runs on every path and receives null when the file could not be read, so
        // callers must handle null.
        onLoaded(result);
        yield break;
    }

    public void MakeIndividualAssetBundleVersions(List<PatchTableDataTableRecord> recordList)
    {
        // Rebuilds the map from scratch, and later records overwrite earlier ones. With records in
        // patch order, each bundle keeps the last patch that listed it; for example, patches 3 and
        // 5 both listing a bundle leave 5.
        individualAssetBundleVersions.Clear();

        for (int i = 0; i < recordList.Count; ++i)
        {
            List<string> changedBundles = recordList[i].ChangedAssetBundles;
            for (int j = 0; j < changedBundles.Count; ++j)
            {
                // Trim makes names with stray spaces map to the same key.
                individualAssetBundleVersions[changedBundles[j].Trim()] = recordList[i].PatchNumber;
            }
        }
    }
}
