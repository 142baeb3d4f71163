/*
 * Provides a lazily created, scene-persistent iOSReceiver component that stores a device ID passed
 * to SetDeviceID.
 */
using UnityEngine;

public class PlatformManager
{
    public static void GetUniqueID()
    {
    }
}

public class iOSReceiver : MonoBehaviour
{
    public string deviceID;

    private static iOSReceiver instance;
    private static GameObject container;

    // return singleton game object receiver.
    public static iOSReceiver Instance
    {
        get
        {
            // Unity's null check also treats a destroyed component as missing, so a new container
            // is then created.
            if(!instance)
            {
                container = new GameObject();
                container.name = "iOSReceiver";
                DontDestroyOnLoad(container);
                instance = container.AddComponent(typeof(iOSReceiver)) as iOSReceiver;
            }
            return instance;
        } 
    }

    public void SetDeviceID(string uuid)
    {
        deviceID = uuid;
    }

    public void GetUniqueID()
    {
        PlatformManager.GetUniqueID();
    }
}
