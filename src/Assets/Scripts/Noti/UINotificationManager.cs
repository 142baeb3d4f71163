/*
 * Hands out pooled notification tags, remembers which ones are in use, and takes them back one at
 * a time or all at once. Initialize must be called first, because it adds the pool component to
 * this object and creates the in-use list that the other methods use without checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINotificationManager : BlSingleton<UINotificationManager>
{
    private bool m_bInitialize = false;

    private UINotificationPoolManager m_notificationPoolManager;
    private List<UINotificationTag> m_usingNotificationList;

    public void Initialize()
    {
        // Later calls return here, so the pool component is added only once.
        if (m_bInitialize)
            return;

        m_notificationPoolManager = gameObject.AddComponent<UINotificationPoolManager>();
        m_usingNotificationList = new List<UINotificationTag>();

        m_notificationPoolManager.Initialize();

        m_bInitialize = true;
    }

    public UINotificationTag GetNotificationTag()
    {
        UINotificationTag notiTag = m_notificationPoolManager.GetObject();
        m_usingNotificationList.Add(notiTag);

        return notiTag;
    }

    public void ReturnNotificationTag(UINotificationTag obj)
    {
        if (obj == null)
            return;

        m_usingNotificationList.Remove(obj);

        m_notificationPoolManager.AddNotifyObject(obj);

        // Unlike ResetAllObject, this leaves the tag active, and the pool hands it out again only
        // after it becomes inactive.
        obj.rectTransform.SetParent(m_notificationPoolManager.m_transform, false);
    }

    public void ResetAllObject()
    {
        while (m_usingNotificationList.Count != 0)
        {
            UINotificationTag notiTag = m_usingNotificationList.FirstItem();

            // Destroyed tags compare equal to null and are only dropped from the list.
            if (notiTag != null)
            {
                notiTag.rectTransform.SetParent(m_notificationPoolManager.m_transform);

                notiTag.StopAllCoroutines();

                notiTag.gameObject.SetActive(false);

                m_notificationPoolManager.AddNotifyObject(notiTag);
            }

            m_usingNotificationList.RemoveAt(0);
        }
    }
}
