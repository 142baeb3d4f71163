/*
 * Reads device identity values from Unity's SystemInfo and Network once, in Initialize, into
 * static fields that the public Get methods return, and lazily builds the screen rectangle in
 * pixel and world coordinates. Each rectangle is computed on its first request and then kept, the
 * world one derived from the pixel one through BlRect2D.ConvertToWorldCoordinate. Initialize must
 * run before any Get method, or those methods return null.
 */
using UnityEngine;
using System.Net.NetworkInformation;
using System.Net;

public class BlDeviceInfo
{
    static private BlRect2D screenRectScreenCoordinate;
    static private bool screenRectScreenCoordinateValid = false;
    static private bool screenRectWorldCoordinateValid;
    static private BlRect2D screenRectWorldCoordinate;

    //device uuid.
    static private string deviceUUID;
    /// <summary>
    /// 초기화. Awake에서 호출할것.
    /// </summary>
    public static void Initialize () 
    {
        // Each value is read once here, so later changes such as a new IP address are not seen
        // until Initialize runs again.
        deviceUUID = _GetDeviceID ();
        deviceModel = _GetDeviceModel ();
        deviceName = _GetDeviceName ();
        deviceOS = _GetOSName ();
        deviceIPAddress = _GetIPAddress ();
    }

    //스크린 사이즈.(화면 픽셀 좌표)
    public static Vector2 ScreenSizeScreenCoordinate ()
    {
        var size = new Vector2 ();
        size.x = Screen.width;
        size.y = Screen.height;
        return size;
    }

    //스크린 영역.(화면 픽셀 좌)
    public static BlRect2D ScreenRectScreenCoordinate ()
    {
        // Built once from the current Screen size, e.g. 1080x1920 gives a rect at (0,0) sized
        // (1080,1920); later resolution changes still return this first value.
        if (!screenRectScreenCoordinateValid) {
            // on demand 방식
            var rect = new BlRect2D ();
            rect.leftBottom = Vector2.zero;
            rect.size = BlDeviceInfo.ScreenSizeScreenCoordinate ();
            screenRectScreenCoordinate = rect;
            screenRectScreenCoordinateValid = true;
        }

        return screenRectScreenCoordinate;
    }

    //스크린 영역.(세계 좌표)
    public static BlRect2D ScreenRectWorldCoordinate ()
    {   
        // Depends on the pixel rect, so it fills that cache too if needed.
        if (!screenRectWorldCoordinateValid) {
            //초기화 안되어 있음. 스크린 좌표를 세계좌표로 변환
            var rect =  ScreenRectScreenCoordinate();
            rect.ConvertToWorldCoordinate();
            screenRectWorldCoordinate = rect;
            screenRectWorldCoordinateValid = true;
        }

        return screenRectWorldCoordinate;
    }

    //시스템 언어.
    static public string SystemLanguage ()
    {
        // Returns the SystemLanguage enum name, e.g. "Korean" or "English".
        return Application.systemLanguage.ToString ();
    }

    //deviceID를 가져온다. uuid를 쓰는것을 권장.
    static private string _GetDeviceID ()
    { 
        return SystemInfo.deviceUniqueIdentifier;
    }

    //deviceID를 캐쉬해둔것에서 가져온다. uuid를 쓰는것을 권장.
    static public string GetDeviceID ()
    { 
        return deviceUUID;
    }

    //deviceModel;
    static private string deviceModel;
    static private string _GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }
    //GetDeviceModel()
    static public string GetDeviceModel()
    {
        return deviceModel;
    }

    static private string deviceName;
    static private string _GetDeviceName()
    {
        return SystemInfo.deviceName;
    }

    static public string GetDeviceName()
    {
        return deviceName;
    }

    //GetDeviceOS()
    static private string deviceOS;
    static private string _GetOSName()
    {
        return SystemInfo.operatingSystem;
    }

    static public string GetOSName()
    {
        return deviceOS;
    }

    //GetIPAddress()
    static private string deviceIPAddress;
    static private string _GetIPAddress()
    {
        return Network.player.ipAddress;
    }
    static public string GetIPAddress()
    {
        return deviceIPAddress;
    }

    static public string GetCountry()
    {
        // Each call makes a synchronous HTTP request and returns the response body as is; nothing
        // is cached, and network errors propagate as WebException.
        System.Net.WebClient wc = new System.Net.WebClient();
        return wc.DownloadString("http://api.hostip.info/country.php");
    }
}
