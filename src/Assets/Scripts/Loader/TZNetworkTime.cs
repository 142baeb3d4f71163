/*
 * Provides a game clock tied to the server. A Parse cloud call fetches the server time and stores
 * it in the shared system info, along with a play-time counter reset to zero. currentTime then
 * adds the play seconds counted since that sync. A static flag allows one request at a time and
 * lets a coroutine wait until it completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;

public static class TZNetworkTime {

    private static bool m_bGetTime = false;

    public static DateTime currentTime
    {
        get
        {
            DateTime currentTime = DateTime.UtcNow;

            // Online, the result is the server time at the last sync plus play seconds since; a
            // synced time T with 90 seconds counted gives T + 90 s. Otherwise the device UTC clock
            // is used.
            if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline)
            {
                currentTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime.AddSeconds(BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime);                
            }

            return currentTime;
        }
    }


    public static IEnumerator GetTimeFromCloudCode_Coroutine()
    {
        GetTimeFromCloudCode();
        // Polls once per frame until the continuation clears m_bGetTime; offline,
        // GetTimeFromCloudCode clears it first, so the loop ends at once.
        while (m_bGetTime != false)
        {
            yield return null;
        }
    }
    private static void GetTimeFromCloudCode()
    {
        // 네트워크가 연결되지 않으면 종료
        if (BlNetworkState.IsNetworkConnected() == false)
        {
            BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline = false;
            m_bGetTime = false;
            return;
        }

        // A call made while a request is pending returns without starting a second one.
        if (m_bGetTime == true)
        {
            return;
        }

        BlSingleton<StatisticsDataManager>.Instance.EmptryFunction();
        m_bGetTime = true;

        ParseCloud.CallFunctionAsync<DateTime>("getTime", new Dictionary<string, object>()).ContinueWith(t => {
            if (t.IsFaulted || t.IsCanceled) {

                BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline = false;

            }
            else if (t.IsCompleted) {            

                BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline = true;
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime = t.Result;
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime = 0.0;                 
            }

            m_bGetTime = false;           
        });
    }
}
