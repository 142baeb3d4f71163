/*
 * Connects the game's notification interface to an Android Java plugin and to Parse push.
 * Intialize first stores the device ID on the Parse installation and then creates the plugin
 * object. The local-notification calls (register, clear, save on pause) reach Java only once that
 * object exists, and are skipped silently otherwise. RegistNotification and UnRegistNotification
 * subscribe to or leave the "Push" channel, attach or detach the receive handler, and both clear
 * local notifications through the plugin.
 */
using UnityEngine;
using System;
using Parse;


public class TZNotification_Android : TZNotificationInterface
{
    private AndroidJavaObject m_pluginInstance;

    /// <summary>
    /// Zero point in UTC for the millisecond timestamps handed to the plugin.
    /// </summary>
    private static readonly DateTime Jan1st1970
        = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        
    public void OnApplicationPause()
    {
        if (m_pluginInstance != null)
            m_pluginInstance.Call("SaveAlarmsInfo");
    }

    public void Intialize()
    {
        string id = BlDeviceInfo.GetDeviceID();
        ParseInstallation installation = ParseInstallation.CurrentInstallation;     
        installation["uniqueID"] = id;
        // The save is started but not awaited, so plugin setup below runs whether or not it has
        // finished.
        installation.SaveAsync();

        InitLocalNotification();
    }


    void InitLocalNotification()
    {
        // Repeated Intialize calls create and initialize the plugin object only once.
        if(m_pluginInstance == null)
        {
             AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.caltetia.library.NotificationActivity");

            // The static InitActivity call receives the current activity before the instance is
            // constructed and InitNoti is called on it.
            cls_UnityPlayer.CallStatic("InitActivity", BlAndroidPlugin.currentActivity);
             m_pluginInstance = new AndroidJavaObject("com.caltetia.library.NotificationActivity");
            if(m_pluginInstance != null) {
                m_pluginInstance.Call("InitNoti");
            }
        }
    }
    
    public void ClearRegistNotification()
    {
        if(m_pluginInstance != null) {
            m_pluginInstance.Call("UnregistNoti");
        }
    }

    public void RegistNotification()
    {
        ParsePush.SubscribeAsync("Push");
        // Paired with the removal in UnRegistNotification, which detaches the same method.
        ParsePush.ParsePushNotificationReceived += ParsePushNotificationReceived;
        ClearRegistNotification();
    }

    public void UnRegistNotification()
    {
        ParsePush.UnsubscribeAsync("Push");
        ParsePush.ParsePushNotificationReceived -= ParsePushNotificationReceived;
        ClearRegistNotification();
    }

    public void RegistLocalNotification(int notiID, string titleText, string bodyText, System.DateTime fireDate)
    {
        if(m_pluginInstance != null) {
            // The fire date goes to Java as epoch milliseconds, with the notification ID as the
            // last argument.
            m_pluginInstance.Call("RegistNoti", titleText, bodyText, ConvertDateTimeToSysteMilliseconds(fireDate), notiID);
        }
    }

    // 시스템 타임으로 변경 후 등록
    private long ConvertDateTimeToSysteMilliseconds(System.DateTime dateTime)
    {
        // ToUniversalTime shifts Local values to UTC and treats Unspecified values as local; a UTC
        // time two seconds past the epoch gives 2000.
        return (long) (dateTime.ToUniversalTime() - Jan1st1970).TotalMilliseconds;
    }

    void ParsePushNotificationReceived(object sender, ParsePushNotificationEventArgs args)
    {
        // grab the activity for android messages
        AndroidJavaClass parseUnityHelper = new AndroidJavaClass("com.parse.ParseUnityHelper");
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Hands the raw string payload and the current activity to the Parse Unity helper on the
        // Java side.
        parseUnityHelper.CallStatic("handleParsePushNotificationReceived", currentActivity, args.StringPayload);
    }
}
