/*
 * Pulls a per-user record from a Parse cloud table during loading and applies its values as
 * adjustments to the local save data. ProcessStep1 checks that the Parse manager is initialized
 * and the network is up, then issues a find query keyed on the saved cloud user ID. The handler
 * callbacks keep the first object found and raise the shared synced flag. ProcessStep4 deletes
 * that object on the server and, only if the delete succeeds, adds its crystals, tickets, implant
 * levels, biochips and stage offset to the save data. Both waits poll the same static synced flag
 * and give up after five seconds of accumulated frame time.
 */
using System.Collections;
using System.Collections.Generic;
using Parse;

public class TZCSDataLoader : ILoadingComponent {
    // Cloud DB Event Handler
    private TZParseFileEventHandler m_csDataParseEvent = new TZParseFileEventHandler();

    /// <summary>
    /// First object the find query returned; reset to null at each new request and left null if
    /// nothing matched, the query failed or the timeout came first.
    /// </summary>
    private ParseObject m_csDataParseObject = null;

    /// <summary>
    /// True while a find request is outstanding, so CS_Synchronize sends no second request until a
    /// callback or the timeout clears it.
    /// </summary>
    private bool m_bDataSync = false;

    /// <summary>
    /// Cleared on a query error or on timeout; once false, RequestCSData no longer stores results,
    /// so a response arriving after the five-second limit is ignored.
    /// </summary>
    private bool m_bEnable = true;

    /// <summary>
    /// Reset only in ProcessStep1, so step 4's wait continues from step 1's total: if step 1 took 3
    /// seconds, step 4 has about 2 seconds left.
    /// </summary>
    private float m_serverWaitingTime = 0f;

    /// <summary>
    /// Static, so it is shared by every instance; true means nothing is pending. A request or
    /// delete sets it false, and callbacks, the delete continuation, skips and the timeout set it
    /// true.
    /// </summary>
    private static bool m_bSynced = false;

    // Initialize
    public void Initialize()
    {
        // Routes the handler's error and found-object events to this loader.
        m_csDataParseEvent.requestErrorOccuredCallback = RequestErrorCSData;
        m_csDataParseEvent.requestFindObjectCallback = RequestCSData;
    }

    public void ProcessStep1()
    {
        // Without an initialized Parse manager or a network connection the step is marked done and
        // no request is made.
        if (BlSingleton<BlParseManager>.Instance.Initialized == false)
        {
            m_bSynced = true;
            return;
        }

        if (BlNetworkState.IsNetworkConnected() == false)
        {
            m_bSynced = true;
            return;
        }

        // Starts the timeout count fresh before sending the request.
        m_serverWaitingTime = 0f;

        CS_Synchronize();
     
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
        
        // The step is finished once synced; otherwise polling continues until the timeout.
        bool bFinished = true;          

        if (m_bSynced == false)
        {
            bFinished = false;
        }

        // At 60 frames per second each poll adds about 0.0167 seconds, so the limit is reached
        // after roughly 300 polls.
        m_serverWaitingTime += UnityEngine.Time.deltaTime;

        // The timeout forces completion: late results are refused, the pending-request flag is
        // cleared and the step is reported synced.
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
    }

    public bool IsFinishedStep2()
    {

        return true;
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
        if (BlSingleton<BlParseManager>.Instance.Initialized == false)
        {
            return;
        }

        if (BlNetworkState.IsNetworkConnected() == false)
        {
            return;
        }

        {
            // Runs only if step 1 stored an object; the synced flag stays false until the delete's
            // continuation runs.
            if (m_csDataParseObject != null)
            {
                m_bSynced = false;

                // The server copy is deleted before anything is applied, and values are applied
                // only on a successful delete, so a faulted or cancelled delete leaves the local
                // save unchanged; the continuation marks the step synced either way.
                m_csDataParseObject.DeleteAsync().ContinueWith(t =>
                {
                    if (!t.IsFaulted && !t.IsCanceled)
                    {
                        ApplyModifyData(m_csDataParseObject);
                    }

                    m_bSynced = true;
                });
            }           
        }
    }


    public bool IsFinishedStep4()
    {
        // Reuses step 1's wait, including its five-second budget counted from the start of
        // ProcessStep1.
        return IsFinishedStep1();
    }

   
    void CS_Synchronize()
    {
        // With no cloud user ID there is nothing to query, so the step counts as synced at once.
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length > 0)
        {
            if (m_bDataSync == false)
            {
                m_bSynced = false;
                m_csDataParseObject = null;

                m_bDataSync = true;
                // Queries the "CS_Data" class for objects whose "userObjectID" equals the cloud
                // user ID; the outcome arrives through RequestCSData or RequestErrorCSData.
                BlSingleton<BlParseManager>.Instance.RequestFindParseObject(m_csDataParseEvent, "CS_Data", "userObjectID", BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
            }

        }
        else
        {
            m_bSynced = true;
        }
    }

    void RequestCSData(List<BlParseObject> parseObjectList)
    {
        // When several objects match, only the first is kept; nothing is kept once m_bEnable has
        // been cleared.
        if (parseObjectList != null && m_bEnable && parseObjectList.Count > 0)
        {
            m_csDataParseObject = parseObjectList[0].parseObject;
        }

        m_bSynced = true;
        m_bDataSync = false;
    }

    void RequestErrorCSData(List<BlParseError> errorList)
    {

        // An error disables storing any later results and completes the step.
        m_bEnable = false;
        m_bDataSync = false;
        m_bSynced = true;

    }


    /// <summary>
    /// Each field is optional and applied independently, and every value is a delta added to the
    /// current save value rather than a replacement.
    /// </summary>
    void ApplyModifyData(ParseObject parseObject)
    {
        if (parseObject.ContainsKey("freeCrystal"))
        {
            IList<int> freeCrystalIntList = parseObject.Get<IList<int>>("freeCrystal");
            if (freeCrystalIntList != null)
            {
                int rewardCount = freeCrystalIntList.Count;

                for (int i = 0; i < rewardCount; ++i)
                {
                    // Each positive entry is a separate grant; zero or negative entries are
                    // skipped. Example: [100, 0, 50] adds 100 and then 50.
                    if (freeCrystalIntList[i] > 0)
                    {
                        BlLogManager.Instance.Log("TZ", "CS_Save_" + freeCrystalIntList[i]);

                        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, freeCrystalIntList[i]);
                    }
                    
                }
            }
        }

        if (parseObject.ContainsKey("purchaseCrystal"))
        {
            IList<int> purchaseCrystalIntList = parseObject.Get<IList<int>>("purchaseCrystal");
            if (purchaseCrystalIntList != null)
            {
                int rewardCount = purchaseCrystalIntList.Count;               

                for (int i = 0; i < rewardCount; ++i)
                {
                    if (purchaseCrystalIntList[i] > 0)
                    {
                        BlLogManager.Instance.Log("TZ", "CS_Save_" + purchaseCrystalIntList[i]);
                        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InAppBilling, purchaseCrystalIntList[i]);
                    }                  

                }
            }
        }

        // Requires both keys; IDs and counts are paired by index, and the loop length comes from
        // the ID list.
        if (parseObject.ContainsKey("freeTicketID") && parseObject.ContainsKey("freeTicketCount"))
        {
            IList<int> freeTicketIDIntList = parseObject.Get<IList<int>>("freeTicketID");
            IList<int> freeTicketCountIntList = parseObject.Get<IList<int>>("freeTicketCount");
            if (freeTicketIDIntList != null && freeTicketCountIntList != null)
            {
                int rewardCount = freeTicketIDIntList.Count;                

                for (int i = 0; i < rewardCount; ++i)
                {
                    BlLogManager.Instance.Log("TZ", "CS_Save_" + freeTicketIDIntList[i] + "," + freeTicketCountIntList[i]);

                    BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add(freeTicketIDIntList[i], freeTicketCountIntList[i]);             

                }
            }
        }

        if (parseObject.ContainsKey("implantOpenInfo") && parseObject.ContainsKey("implantLevelInfo"))
        {
            IList<int> implantOpenInfo = parseObject.Get<IList<int>>("implantOpenInfo");
            IList<int> implantLevelInfo = parseObject.Get<IList<int>>("implantLevelInfo");

            if (implantOpenInfo != null && implantLevelInfo != null)
            {
                // Implant IDs and level deltas are paired by index, and the loop length comes from
                // the ID list.
                int rewardCount = implantOpenInfo.Count;

                for (int i = 0; i < rewardCount; ++i)
                {
                    int implantID = implantOpenInfo[i];
                    int implantLevelAdd = implantLevelInfo[i];

                    // The maximum level is looked up before the range check below.
                    int implantMaxLevel = BlSingleton<GNBDataTableImplant>.Instance.GetMaxUpgradeLevel((GNBDataTableImplant.Category)implantID);

                    // IDs at or beyond Category.Max and zero deltas are skipped.
                    if (implantID >= (int)GNBDataTableImplant.Category.Max || implantLevelAdd == 0)
                    {
                        continue;
                    }

                    BlLogManager.Instance.Log("TZ", "CS_Save_Implant_ " + implantID + "," + implantLevelAdd);
                    //현재 레벨이 0보다 크면 계속 증감만 한다.
                    if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[implantID] == true)
                    {
                        //현재 레벨을 Add해줌.
                        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] + implantLevelAdd;

                    }
                    else
                    {
                        // A closed implant opens only on a positive delta, which becomes its
                        // level; a negative delta on a closed implant changes nothing.
                        if (implantLevelAdd > 0)
                        {
                            //현재 레벨이 0이면 First Add해준다.
                            BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[implantID] = true;
                            BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] = implantLevelAdd;

                            BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Add(implantID);
                        }
                    }

                    //레벨이 0보다 내려가는 경우
                    if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] < 0)
                    {
                        // Example: level 2 with delta -5 gives -3, so the level becomes 0 and the
                        // implant is closed and removed from openImplant. Level 5 with delta +10
                        // and a maximum of 8 gives 15, which is clamped to 8.
                        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] = 0;

                        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[implantID] = false;

                        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Remove(implantID);
                    }
                    else if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] > implantMaxLevel)
                    {
                        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[implantID] = implantMaxLevel;
                    }
                }
            }
        }


        if (parseObject.ContainsKey("biochip"))
        {
            // Added to the current count and floored at zero: 30 plus -50 gives 0.
            int biochipValue = parseObject.Get<int>("biochip");

            BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip += biochipValue;

            if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip < 0)
            {
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip = 0;
            }
        }

        if (parseObject.ContainsKey("currentStage"))
        {
            int stage = parseObject.Get<int>("currentStage");

            // Moves the current tier by the delta, never below tier 1, then restarts at wave 1
            // with a normal boss state. Example: tier 3 with -5 gives tier 1.
            if (stage != 0)
            {
                BlSingleton<GameSaveDataManager>.Instance.stage.currentTier += stage;

                if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier < 1)
                {
                    BlSingleton<GameSaveDataManager>.Instance.stage.currentTier = 1;
                }

                BlSingleton<GameSaveDataManager>.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
                BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = 1;
            }
        }
    }

}
