/*
 * Loads server-side notices in two loading steps. Step 1 reads the NoticeData row named NoticeList
 * and uses its list of notice names as the popup list. Step 2 walks those names one request at a
 * time, fetching and saving each notice not already cached and downloading its banner image in a
 * coroutine. m_bDataSync marks a request in flight, m_bSynced tells the polling IsFinished methods
 * a step is done, and m_loadedNoticeCount counts notices settled either way. A 7-second wait per
 * step or any Parse error clears m_bEnable so later responses are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;

public class TZNoticeLoader : ILoadingComponent
{
    // Server Data Handler
    private TZParseFileEventHandler m_noticeListDataParseEvent = new TZParseFileEventHandler();
    private TZParseFileEventHandler m_noticeDataParseEvent = new TZParseFileEventHandler();
    private bool m_bEnable = true;

    /// <summary>
    /// Names from the server list; null until step 1 succeeds, and step 2 only issues requests when
    /// it has entries.
    /// </summary>
    private IList<string> m_noticeList = null;
    /// <summary>
    /// Counts notices settled: already cached, missing on the server, saved without a banner, or
    /// banner written. Step 2 is synced once it reaches m_noticeList.Count.
    /// </summary>
    private int m_loadedNoticeCount = 0;
    private int m_currentListIndex = 0;

    //Sync
    private bool m_bSynced = false;
    private bool m_bDataSync = false;
    private float m_serverWaitingTime = 0f;

    // Initialize
    public void Initialize()
    {
        m_noticeListDataParseEvent.requestErrorOccuredCallback = RequestErrorCSData;
        m_noticeListDataParseEvent.requestFindObjectCallback = RequestNoticeListData;

        m_noticeDataParseEvent.requestErrorOccuredCallback = RequestErrorCSData;
        m_noticeDataParseEvent.requestFindObjectCallback = RequestNoticeData;

        BlSingleton<NoticeSaveDataManager>.Instance.EmptyFunction();
    }

    public void ProcessStep1()
    {
        if (BlSingleton<BlParseManager>.Instance.Initialized == false)
        {
            return;
        }

        // Offline, every cached notice becomes a popup and no request is made; IsFinishedStep1
        // then reports done at once.
        if (BlNetworkState.IsNetworkConnected() == false)
        {
            for (int i = BlSingleton<NoticeSaveDataManager>.Instance.noticeData.noticeList.Count, index = 0; index < i; index++)
            {
                string noticeName = BlSingleton<NoticeSaveDataManager>.Instance.noticeData.noticeList[index].noticeName;
                BlSingleton<NoticeSaveDataManager>.Instance.noticeData.popupList.Add(noticeName);
            }
            return;
        }

        m_serverWaitingTime = 0f;

        LoadNoticeListData();
    }

    public bool IsFinishedStep1()
    {

        if (BlSingleton<BlParseManager>.Instance.Initialized == false)
        {
            return true;
        }

        if (BlNetworkState.IsNetworkConnected() == false)
        {
            return true;
        }

        bool bFinished = true;

        if (m_bSynced == false)
        {
            bFinished = false;
        }

        // deltaTime accumulates once per poll, so the wait is measured in frame time; ProcessStep1
        // and ProcessStep2 reset the counter.
        m_serverWaitingTime += UnityEngine.Time.deltaTime;

        // On error or after 7 seconds the step is forced finished and m_bEnable stays false, so
        // responses arriving later are dropped by the request callbacks.
        if (m_bEnable == false || m_serverWaitingTime >= 7.0f)
        {
            bFinished = true;
            m_bEnable = false;

            m_bDataSync = false;
            m_bSynced = true;
        }

        return bFinished;
    }

    public void ProcessStep2()
    {
        if (m_noticeList != null && m_noticeList.Count > 0)
        {
            m_serverWaitingTime = 0f;

            LoadNoticeData();
        }
    }

    public bool IsFinishedStep2()
    {
        // Step 2 reuses the same sync flag and timeout; with no notice list, m_bSynced is still
        // true from step 1, so it finishes on the first poll.
        return IsFinishedStep1();
    }


    public void ProcessStep3()
    {
    }

    public bool IsFinishedStep3()
    {
        return true;
    }

    public void ProcessStep4() {
    }

    public bool IsFinishedStep4() {
        return true;
    }


    void LoadNoticeListData()
    {
        if (m_bDataSync == false)
        {
            m_bDataSync = true;
            m_bSynced = false;

            BlSingleton<BlParseManager>.Instance.RequestFindParseObject(m_noticeListDataParseEvent, "NoticeData", "NoticeName", "NoticeList");
        }
    }

    void RequestNoticeListData(List<BlParseObject> parseObjectList)
    {
        if (parseObjectList != null && m_bEnable && parseObjectList.Count > 0)
        {
            ParseObject pObject = parseObjectList[0].parseObject;
            m_noticeList = pObject.Get<IList<string>>("NoticeList");
            // The popup list is replaced by a copy of the server list, so it holds exactly the
            // names the server sent.
            BlSingleton<NoticeSaveDataManager>.Instance.noticeData.popupList = new List<string>(m_noticeList);
        }

        m_bDataSync = false;
        m_bSynced = true;
    }

    void RequestErrorCSData(List<BlParseError> errorList)
    {
        m_bEnable = false;
        m_bDataSync = false;
        m_bSynced = true;
    }

    void LoadNoticeData()
    {
        if (m_bDataSync == false)
        {
            m_bDataSync = true;
            m_bSynced = false;
            m_currentListIndex = 0;

            RequestNotice();
        }
    }

    void RequestNotice()
    {
        // Requests go out one at a time: each fetched notice's callback calls RequestNotice again
        // to advance. Cached notices are counted and skipped by recursing straight to the next
        // index.
        if (m_currentListIndex < m_noticeList.Count)
        {
            if (BlSingleton<NoticeSaveDataManager>.Instance.noticeData.CheckNotice(m_noticeList[m_currentListIndex]) == false)
            {
                BlSingleton<BlParseManager>.Instance.RequestFindParseObject(m_noticeDataParseEvent, "NoticeData", "NoticeName", m_noticeList[m_currentListIndex]);
                m_currentListIndex += 1;
            }
            else
            {
                m_loadedNoticeCount += 1;
                m_currentListIndex += 1;
                RequestNotice();
            }
        }

        // Runs after every call. With a list of 3 whose first name is cached and second is not,
        // the count is 1 after the second request is sent. The step stays unsynced until responses
        // raise the count to 3.
        CheckSynchronize();
    }

    void RequestNoticeData(List<BlParseObject> parseObjectList)
    {
        // After a timeout or error the chain stops here, so the remaining names are never
        // requested.
        if (m_bEnable == false)
        {
            m_bDataSync = false;
            m_bSynced = true;
            return;
        }

        if (parseObjectList != null)
        {
            if (parseObjectList.Count > 0)
            {
                SaveNoticeData(parseObjectList[0].parseObject);
            }
            else
            {
                m_loadedNoticeCount += 1;
            }
        }
        else
        {
            m_loadedNoticeCount += 1;
        }

        RequestNotice();
    }

    void SaveNoticeData(ParseObject noticeData)
    {
        NoticeSaveDataRecord noticeRecord = BlSingleton<NoticeSaveDataManager>.Instance.noticeData.Add(noticeData.Get<string>("NoticeName"));
        
        if (noticeData.ContainsKey("StartDate"))
        {
            noticeRecord.startDate = noticeData.Get<DateTime>("StartDate");
        }

        if (noticeData.ContainsKey("EndDate"))
        {
            noticeRecord.endDate = noticeData.Get<DateTime>("EndDate");
        }

        if (noticeData.ContainsKey("PopupType"))
        {
            noticeRecord.popupType = (NoticeSaveDataRecord.PopupSize)noticeData.Get<int>("PopupType");
        }

        if (noticeData.ContainsKey("ButtonType")) {
            noticeRecord.buttonType = (NoticeSaveDataRecord.ButtonType)noticeData.Get<int>("ButtonType");
        }

        if (noticeData.ContainsKey("Context"))
        {
            noticeRecord.noticeContext = noticeData.Get<string>("Context");
        }

        // A freshly fetched notice starts with its display settings cleared.
        noticeRecord.stopShowToday = false;
        noticeRecord.stopShowForever = false;
        noticeRecord.noticeShowCount = 0;


        ParseFile bannerFile = null;
        // With a banner, the notice is counted only after the download and write finish, while
        // RequestNoticeData moves on to the next name meanwhile.
        if (noticeData.TryGetValue<ParseFile>("BannerImage", out bannerFile))
        {
            BlSingleton<NoticeSaveDataManager>.Instance.StartCoroutine(SaveImageFile(bannerFile, noticeRecord.noticeName));
        }
        else
        {
            m_loadedNoticeCount += 1;
            BlSingleton<NoticeSaveDataManager>.Instance.FileSave();
        }
    }

    IEnumerator SaveImageFile(ParseFile bannerfile, string fileName)
    {
        WWW imageWWW = new WWW(bannerfile.Url.AbsoluteUri);
        yield return imageWWW;

        // The downloaded texture is re-encoded as PNG and written to the notice's image path
        // before the save data is persisted.
        BlFileManager.Write(BlSingleton<NoticeSaveDataManager>.Instance.noticeData.GetImageFilePath(fileName), imageWWW.texture.EncodeToPNG());
        BlSingleton<NoticeSaveDataManager>.Instance.FileSave();

        m_loadedNoticeCount += 1;

        CheckSynchronize();
    }


    void CheckSynchronize()
    {
        if (m_loadedNoticeCount >= m_noticeList.Count)
        {
            m_bDataSync = false;
            m_bSynced = true;
        }
    }
}
