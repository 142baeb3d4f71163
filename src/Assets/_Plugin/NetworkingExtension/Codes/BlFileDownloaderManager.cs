/*
 * Singleton that creates each BlFileDownloader on its own GameObject and keeps a list of them. A
 * new downloader is not started; the caller sets the callback and calls StartDownload.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlFileDownloaderManager : BlSingleton<BlFileDownloaderManager>
{
    List<BlFileDownloader> fileDownloaderList = new List<BlFileDownloader>();

    public BlFileDownloader RequestNewDownloader(string url)
    {
        GameObject gameObject = new GameObject();
        BlFileDownloader fileDownloader = gameObject.AddComponent<BlFileDownloader>();
        fileDownloader.url = url;
        fileDownloaderList.Add(fileDownloader);
        return fileDownloader;
    }

    public void RemoveDownloader(BlFileDownloader downloader)
    {
        GameObject.Destroy(downloader.gameObject);
        fileDownloaderList.Remove(downloader);
    }

    /// <summary>
    /// Loops until the list is empty, relying on each RemoveDownloader call to drop the item it is
    /// given.
    /// </summary>
    public void RemoveDownloader()
    {
        while (fileDownloaderList.Count > 0)
        {
            RemoveDownloader(fileDownloaderList.FirstItem());
        }
    }
}
