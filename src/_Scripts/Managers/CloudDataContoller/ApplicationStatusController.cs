/*
 * Runs as a singleton that owns an OfflineController and a UISocialController. Awake attaches both
 * to its own GameObject, and later calls pass through to them. Initialize must follow Awake, and
 * each forwarding method quietly skips a controller that is null. GetOfflineEznyme is static and
 * delegates straight to OfflineController, so it needs no instance.
 */
using UnityEngine;

public class ApplicationStatusController : BlSingleton<ApplicationStatusController>
{
    OfflineController m_offlineController;
    UISocialController m_socialController;

    public bool isInitialize;

    public UISocialController socialController
    {
        get { return m_socialController; }
    }

    private void Awake()
    {
        m_offlineController = gameObject.AddComponent<OfflineController>();
        m_socialController = gameObject.AddComponent<UISocialController>();
    }

    public void Initialize()
    {
        if( m_offlineController != null )
            m_offlineController.Initialize();

        if( m_socialController != null )
            m_socialController.Initialize();

        // Set unconditionally, so it records that Initialize ran, not that both controllers exist.
        isInitialize = true;
    }

    public void CheckOfflineEnzyme()
    {
        if( m_offlineController != null )
            m_offlineController.CheckOfflineEnzyme();
    }

    public void RemoveUIOfflineEnzyme()
    {
        if( m_offlineController != null )
            m_offlineController.RemoveUIOfflineEnzyme();
    }

    public static double GetOfflineEznyme( double offlineMinute )
    {
        return OfflineController.GetOfflineEznyme( offlineMinute );
    }
}
