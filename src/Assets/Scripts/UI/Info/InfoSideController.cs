/*
 * Keeps a left-anchored UI layer under the first Canvas and stacks info panels in it from top to
 * bottom in the order they were added. Awake builds the layer on this object. Add moves a panel
 * into the layer and Remove destroys one, and both then call UpdatePosition so the remaining
 * panels close up. Panels are looked up by their object name.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoSideController : BlSingleton<InfoSideController>
{
    // UI Layer와 Info List를 가지고 있을 Info Layer 입니다.
    private RectTransform m_rectTransform;
    private List<RectTransform> m_infoList = new List<RectTransform>();
    private float m_distanceOfBetweenInfo = 40.0f;

    public void Initialize()
    {

    }

    void Awake()
    {
        // Create New Info Layer
        m_rectTransform = gameObject.AddComponent<RectTransform>();
        m_rectTransform.SetParent(FindObjectOfType<Canvas>().transform);
        m_rectTransform.localScale = Vector2.one;
        // Sibling index 0 puts the layer before every other child of the canvas, so it draws
        // beneath them.
        m_rectTransform.SetSiblingIndex(0);
        m_rectTransform.localPosition = new Vector2(50, 270);

        m_rectTransform.anchorMax = new Vector2(0, 0.5f);
        m_rectTransform.anchorMin = new Vector2(0, 0.5f);
    }


    public void Add(GameObject infoObject)
    {
        Add(infoObject.GetComponent<RectTransform>());
    }
    public void Add(RectTransform infoTransform)
    {
        // Update UI Layer
        infoTransform.SetParent(m_rectTransform);
        infoTransform.localScale = Vector2.one;

        // Add Info List
        m_infoList.Add(infoTransform);

        UpdatePosition();
    }

    public void Remove(string objectName)
    {
        RectTransform transform = Get(objectName);
        if (transform != null)
            Remove(transform);
    }

    public void Remove(GameObject infoObject)
    {
        if (infoObject != null)
            Remove(infoObject.GetComponent<RectTransform>());
    }
    public void Remove(RectTransform infoObject)
    {
        if (infoObject != null)
        {
            // Remove Info List
            m_infoList.Remove(infoObject);

            // Update UI Layer
            Destroy(infoObject.gameObject);

            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        Vector2 position = Vector2.zero;

        for (int i = 0, max = m_infoList.Count; i < max; ++i)
        {
            m_infoList[i].localPosition = position;
            // Each following panel is placed 40 units plus half the previous panel's height
            // further down. With heights of 100 and 60, three panels sit at y 0, -90 and -160.
            position.y -= m_distanceOfBetweenInfo + (m_infoList[i].sizeDelta.y / 2.0f);
        }
    }

    public bool Exist(string objectName)
    {
        for (int i = 0, max = m_infoList.Count; i < max; ++i)
        {
            if (m_infoList[i].name.CompareTo(objectName) == 0)
                return true;
        }

        return false;
    }

    public RectTransform Get(string objectName)
    {
        for (int i = 0, max = m_infoList.Count; i < max; ++i)
        {
            if (m_infoList[i].name.CompareTo(objectName) == 0)
                return m_infoList[i];
        }

        return null;
    }

}
