/*
 * Reports network connectivity on Android by asking a Java helper object, which is created once
 * and given the current Unity activity on first use.
 */
using UnityEngine;

public class BlNetworkState
{
    /// <summary>
    /// Lazily created on first access to CurrentActivity and then reused; it holds the helper
    /// object, not the activity.
    /// </summary>
    static AndroidJavaObject _currentActivity = null;
    static AndroidJavaObject CurrentActivity
    {
        get
        {
            if (_currentActivity == null)
            {
                AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");

                _currentActivity = new AndroidJavaObject("com.obbenor.zapzombies.NetworkReachable");
                _currentActivity.Call("Call", activity);
            }
            return _currentActivity;
        }
    }

    static bool IsConnected()
    {
        return CurrentActivity.Call<bool>("IsConnected");
    }

    public static bool IsNetworkConnected()
    {
        return IsConnected();
    }
}
