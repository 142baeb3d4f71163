/*
 * Starts the obscured-value, speed-hack and injection detectors and sends any detection to a
 * warning popup whose single button quits the application. m_popup holds that popup while it is
 * open, and WarningPopupCheckCoroutine lets other code wait until it has been dismissed.
 */
using CodeStage.AntiCheat.Detectors;
using System.Collections;
using UnityEngine;

public class AntiCheatManager : BlSingleton<AntiCheatManager>
{
    UIPopupOneButton m_popup;

    public void Initialize()
    {
        // Only the obscured detector is guarded against a second start. For each detector,
        // keepAlive is set before starting only when an instance already exists.
        if (!ObscuredCheatingDetector.IsRunning)
        {
            if (ObscuredCheatingDetector.Instance != null)
                ObscuredCheatingDetector.Instance.keepAlive = true;

            ObscuredCheatingDetector.StartDetection(OnOCDetected);
        }

        if (SpeedHackDetector.Instance != null)
            SpeedHackDetector.Instance.keepAlive = true;
        SpeedHackDetector.StartDetection(OnSHDetected);

        if (InjectionDetector.Instance != null)
            InjectionDetector.Instance.keepAlive = true;
        InjectionDetector.StartDetection(OnIJDetected);
    }


    /// <summary>
    /// Yields one frame at a time while a warning is open, then one more frame. If no popup is
    /// open, it ends after a single frame.
    /// </summary>
    public IEnumerator WarningPopupCheckCoroutine()
    {
        while (m_popup != null)
        {
            yield return null;
        }

        yield return null;
    }

    #region Detect

    private void OnOCDetected()
    {
        ForceQuitWithWarning();
    }

    private void OnSHDetected()
    {
        ForceQuitWithWarning();
    }

    private void OnIJDetected()
    {
        ForceQuitWithWarning();
    }

    private void ForceQuitWithWarning()
    {
        m_popup = UIPopupManager.CreateOneButtonPopup(
            BlSingleton<StringDataTable>.Instance.Get("abp001"),
            BlSingleton<StringDataTable>.Instance.Get("abp005"),
            BlSingleton<StringDataTable>.Instance.Get("abp003"),
            OnWarningPopupClickedButton
        );
    }

    private void OnWarningPopupClickedButton()
    {
        // Cleared before quitting so a waiting coroutine sees no popup. Application.Quit has no
        // effect inside the Unity editor.
        m_popup = null;

        Application.Quit();
    }

    #endregion
}
