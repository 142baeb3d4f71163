/*
 * Static helpers for screen sleep, the project folder name and pausing through Time.timeScale.
 */
using UnityEngine;

public class BlSystemInfo
{
    static public void ScreenSleepTime (bool screenOn, int time)
    {
        if (screenOn) {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        } else if (!screenOn) {
            Screen.sleepTimeout = time;
        }
    }

    static public string ProjectName ()
    {
        // dataPath ends in the Assets folder, so the second-to-last segment is the project folder
        // that contains it.
        string[] s = Application.dataPath.Split ('/');
        string projectName = s [s.Length - 2];
        return projectName;
    }

    static public string ClientVersion ()
    {
        return string.Empty;
    }

    static public void PauseOn () 
    {
        Time.timeScale = 0;
    }

    static public void PauseOff () 
    {
        Time.timeScale = 1;  
    }
}
