/*
 * A base component for one cell of a scrolling layer that caches its RectTransform on Awake and
 * exposes the size and the start and end offsets that other code stores on it. It forwards Unity's
 * Awake, Start and Update calls to empty virtual hooks that subclasses override.
 */
using UnityEngine;

#region UIScrollLayerCell
public class UIScrollLayerCell : MonoBehaviour
{
    /// <summary>
    /// Null until Awake runs, so reading RectSize before then throws.
    /// </summary>
    private RectTransform m_rectTransform = null;
    private float m_offsetStartPosition = 0.0f;
    private float m_offseEndPosition = 0.0f;

    public RectTransform rectTransform
    {
        get
        {
            return m_rectTransform;
        }
    }

    public Vector2 RectSize
    {
        get
        {
            return m_rectTransform.sizeDelta;
        }
    }

    public float OffsetStartPosition
    {
        get
        {
            return m_offsetStartPosition;
        }

        set
        {
            m_offsetStartPosition = value;
        }
    }

    public float OffsetEndPosition
    {
        get
        {
            return m_offseEndPosition;
        }

        set
        {
            m_offseEndPosition = value;
        }
    }

    virtual protected void OnAwake()
    {
    }

    virtual protected void OnStart()
    {
    }

    virtual protected void OnUpdate()
    {
    }

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();

        // Runs after caching, so overrides can already use rectTransform.
        OnAwake();
    }


    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }
}
#endregion
