using UnityEngine;

public class BlAndroidPlugin
{
    private static AndroidJavaObject _currentActivity = null;
    public static AndroidJavaObject currentActivity
    {
        // 앱이 최소화 되는 경우(Pasue가 되는 경우), 안드로이드 GC로 인해 currentActivity 자바 스크립트 레퍼런스가 깨질 수 있는 관계로, 혹시 모를 오류 방지
        get
        {
            if (_currentActivity == null)
                InitCurrentActivity();
            return _currentActivity;
        }
    }

    private static void InitCurrentActivity()
    {
        // JNI로 현재 액티비티(실행중인 클래스)를 액션.
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
    }
}
