/*
 * Optionally replaces three data tables with versions stored on the Parse server. Step 1 reads the
 * RemoteData row keyed zz_switch, whose DataSwitch value picks which RemoteData row to fetch next.
 * Step 2 reloads the system, drone and advertisement tables from the file URLs in that row and
 * waits until all three report Initialized. m_bSynced marks the end of the chained requests for
 * the polling IsFinishedStep1. A 5-second limit or any Parse error clears m_bEnable so late
 * responses are ignored.
 */
using System.Collections.Generic;
using Parse;

public class TZRemoteDataLoader : ILoadingComponent {
    // Cloud DB Event Handler
    private TZParseFileEventHandler m_remoteDataParseEvent = new TZParseFileEventHandler();

    /// <summary>
    /// The chosen data row; stays null when the switch selects nothing, a lookup fails or the wait
    /// runs out, and then step 2 reloads nothing.
    /// </summary>
    private ParseObject m_remoteObject = null;

    private bool m_bSynced = false;

    private bool m_bDataSync = false;

    private bool m_bEnable = true;

    private float m_serverWaitingTime = 0f;

    private TZParseFileEventHandler m_switchParseEvent = new TZParseFileEventHandler();
   

    // Initialize
    public void Initialize()
    {
        m_remoteDataParseEvent.requestErrorOccuredCallback = RequestErrorCSData;
        m_remoteDataParseEvent.requestFindObjectCallback = RequestRemoteData;

        m_switchParseEvent.requestErrorOccuredCallback = RequestErrorCSData;
        m_switchParseEvent.requestFindObjectCallback = RequestSwitchData;
    }

    public void ProcessStep1()
    {
        if (BlSingleton<BlParseManager>.Instance.Initialized == false)
        {
            return;
        }

        if (BlNetworkState.IsNetworkConnected() == false)
        {
            // Offline or before Parse is ready no request is made, and IsFinishedStep1 reports
            // done at once.
            return;
        }

        m_serverWaitingTime = 0f;

        LoadSwitchData();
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

        m_serverWaitingTime += UnityEngine.Time.deltaTime;

        // The 5 seconds cover both chained lookups, since m_bSynced stays false from the switch
        // request until the data response.
        if (m_serverWaitingTime >= 5.0f)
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
        if (m_remoteObject != null)
        {
            ApplyRemoteData(m_remoteObject);
        }
    }

    
    public bool IsFinishedStep2()
    {
        bool isFinished = true;

        // All three tables must report Initialized, and they are checked even when no remote data
        // was applied.
        if (BlSingleton<SystemDataTable>.Instance.Initialized == false)
        {
            isFinished = false;
        }
        if (BlSingleton<DroneDataTable>.Instance.Initialized == false)
        {
            isFinished = false;
        }
        if (BlSingleton<AdvertisementDataTable>.Instance.Initialized == false)
        {
            isFinished = false;
        }

        return isFinished;        
    }

    public void ProcessStep3()
    {
    }

    public bool IsFinishedStep3()
    {
        return true;
    }

    public void ProcessStep4()
    {
    }

    public bool IsFinishedStep4()
    {
        return true;
    }

    void LoadSwitchData()
    {
        if (m_bDataSync == false)
        {
            m_bDataSync = true;
            m_bSynced = false;

            BlSingleton<BlParseManager>.Instance.RequestFindParseObject(m_switchParseEvent, "RemoteData", "Key", "zz_switch");
        }
    }

    void RequestSwitchData(List<BlParseObject> parseObjectList)
    {
        if (parseObjectList != null && m_bEnable)
        {
            if (parseObjectList.Count > 0)
            {
                ParseObject remoteObject = parseObjectList[0].parseObject;

                int dataSwitch = remoteObject.Get<int>("DataSwitch");

                // DataSwitch 1 selects the zz_data row and -1 selects zz_data2. Any other value
                // finishes the step without a second request, leaving the tables unchanged.
                if (dataSwitch == 1)
                {
                    LoadRemoteData("zz_data");

                }
                else if (dataSwitch == -1)
                {
                    LoadRemoteData("zz_data2");

                }
                else
                {
                    m_bDataSync = false;
                    m_bSynced = true;
                }

            }
            else
            {
                m_bDataSync = false;
                m_bSynced = true;
            }

           
        }
        else
        {
            m_bDataSync = false;
            m_bSynced = true;
        }
    }

    void RequestErrorCSData(List<BlParseError> errorList)
    {

        m_bEnable = false;
        m_bDataSync = false;
        m_bSynced = true;

    }


    void LoadRemoteData(string keyValue)
    {
        // Sync flags stay as LoadSwitchData set them, so the step remains pending until
        // RequestRemoteData answers.
        BlSingleton<BlParseManager>.Instance.RequestFindParseObject(m_remoteDataParseEvent, "RemoteData", "Key", keyValue);
    }

    void RequestRemoteData(List<BlParseObject> parseObjectList)
    {
        // Only the first matching row is used; a response after the timeout is discarded because
        // m_bEnable is false by then.
        if (parseObjectList != null && m_bEnable && parseObjectList.Count > 0)
        {
            m_remoteObject = parseObjectList[0].parseObject;
        }

        m_bDataSync = false;
        m_bSynced = true;
    }

    void ApplyRemoteData(ParseObject parseObject)
    {
        //System table reload
        ParseFile systemFile = parseObject.Get<ParseFile>("NewFrontier");
        // Each table is reloaded only if its file field is set, so a row can update any subset of
        // the three tables.
        if (systemFile != null)
        {
            BlSingleton<SystemDataTable>.Instance.Reload(systemFile.Url.AbsoluteUri);
        }

        //drone table reload
        ParseFile droneFile = parseObject.Get<ParseFile>("NpcReward");
        if (droneFile != null)
        {
            BlSingleton<DroneDataTable>.Instance.Reload(droneFile.Url.AbsoluteUri);
        }

        //advertisement table reload
        ParseFile advertisementFile = parseObject.Get<ParseFile>("AdControl");
        if (advertisementFile != null)
        {
            BlSingleton<AdvertisementDataTable>.Instance.Reload(advertisementFile.Url.AbsoluteUri);
        }
    }
}
