/*
 * Keeps a list of idle notification tags made from a loaded prefab and parented under this object.
 * Initialize loads the prefab and creates m_startCount inactive tags. GetObject removes and
 * returns an idle tag, creating a new one when none is found, and
 * AddNotifyObject(UINotificationTag) puts a tag back in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINotificationPoolManager : MonoBehaviour
{
    private List<UINotificationTag> m_objectPool = new List<UINotificationTag>();
    public Transform m_transform;
    public GameObject m_notiTagPrefab;
    public int m_startCount = 10;

    public void Initialize()
    {
        m_transform = GetComponent<Transform>();
        m_notiTagPrefab = BlResourcesLoader.Instance.Load("UINotificationTag.prefab") as GameObject;

        AddNotifyObject(m_startCount);
    }

    public UINotificationTag GetObject()
    {
        UINotificationTag objectPollingTag = null;

        // Takes the first inactive tag and skips active ones left in the list. A null entry is
        // removed and the scan stops there, so a new tag is created even if inactive tags follow
        // it.
        for (int i = 0, max = m_objectPool.Count; i < max; ++i)
        {
            if (m_objectPool[i] == null)
            {
                m_objectPool.RemoveAt(i);
                break;
            }

            if (!m_objectPool[i].gameObject.activeSelf)
            {
                objectPollingTag = m_objectPool[i];
                break;
            }
        }

        if (objectPollingTag == null)
            objectPollingTag = CreateNotifyTag();

        // A newly created tag was added to the list by CreateNotifyTag, so it is removed again
        // here and leaves the pool like a reused one.
        if (objectPollingTag != null)
            m_objectPool.Remove(objectPollingTag);

        return objectPollingTag;
    }

    private void AddNotifyObject(int count)
    {
        for (int i = 0; i < count; ++i)
            CreateNotifyTag();
    }

    private UINotificationTag CreateNotifyTag()
    {
        UINotificationTag objectCreatedTag = UINotificationTag.Instantiate(m_notiTagPrefab).GetComponent<UINotificationTag>();
        objectCreatedTag.transform.SetParent(m_transform, false);
        objectCreatedTag.gameObject.SetActive(false);
        m_objectPool.Add(objectCreatedTag);

        return objectCreatedTag;
    }

    public void AddNotifyObject(UINotificationTag notiTag)
    {
        m_objectPool.Add(notiTag);
    }

    public void DisableAll()
    {
        for (int i = 0, max = m_objectPool.Count; i < max; ++i)
        {
            if (m_objectPool[i].gameObject.activeSelf)
                m_objectPool[i].gameObject.SetActive(false);
        }
    }

    public void DestroyAll()
    {
        for (int i = 0, max = m_objectPool.Count; i < max; ++i)
        {
            Destroy(m_objectPool[i].gameObject);
        }

        m_objectPool.RemoveRange(0, m_objectPool.Count);
    }
}
