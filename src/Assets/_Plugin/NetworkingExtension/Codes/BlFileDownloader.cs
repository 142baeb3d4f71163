/*
 * MonoBehaviour that downloads one URL with Unity's WWW in a coroutine, sets state to Finished or
 * Failed once the request completes, and then calls downloadFinishCallback. The accessors read the
 * WWW object, so they work only after StartDownload has run.
 */
using UnityEngine;
using System.Collections;

public class BlFileDownloader : MonoBehaviour
{
    public enum State
    {
        Downloading,
        Finished,
        Failed
    }

    public State state { get; private set; }

    public delegate void DownloadFinish(BlFileDownloader sender);
    public string url;
    public DownloadFinish downloadFinishCallback;

    public WWW www { get; private set; }

    void Awake()
    {
        state = State.Downloading;
        www = null;
    }

    public void StartDownload()
    {
        StartCoroutine(Download());
    }

    IEnumerator Download()
    {
        www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request is done.
        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            state = State.Failed;
        }
        else
        {
            state = State.Finished;
        }

        downloadFinishCallback(this);
    }

    public string ErrorMessage()
    {
        return www.error;
    }

    public float Progress()
    {
        return www.progress;
    }

    public int BytesTotal()
    {
        return www.size;
    }

    public int BytesDownloaded()
    {
        return www.bytesDownloaded;
    }

    public byte[] DataAsBytes()
    {
        return www.bytes;
    }

    /// <summary>
    /// The bytes are written into a new stream, which Seek(0) then rewinds so that reading starts
    /// at the beginning.
    /// </summary>
    public BlMemoryStream DataAsMemoryStream()
    {
        BlMemoryStream memoryStream = new BlMemoryStream();
        memoryStream.Write(www.bytes);
        memoryStream.Seek(0);

        return memoryStream;
    }
}
