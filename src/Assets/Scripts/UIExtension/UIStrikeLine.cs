/*
 * Sizes a line image through its RectTransform, using sizeDelta's height as the thickness and its
 * width as the length. The alignment sets the pivot, so changing the length keeps the left end,
 * the right end or the centre fixed. Awake caches the components and then applies the alignment
 * serialized in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStrikeLine : MonoBehaviour
{
    public enum LineAlignment { LeftAlignment, RightAlignment, MiddleAlignment }

    private RectTransform m_rectTransform;
    [SerializeField]
    private LineAlignment m_lineAlignment;
    public Image lineImage { get; private set; }

    public LineAlignment lineAlignment { get { return m_lineAlignment; } }
    /// <summary>
    /// sizeDelta equals the rect's size only while its anchors meet at one point; with stretched
    /// anchors, thickness and length are offsets from the anchor span.
    /// </summary>
    public float thickness
    {
        get { return m_rectTransform.sizeDelta.y; }
        set
        {
            Vector2 sizeDelta = m_rectTransform.sizeDelta;
            sizeDelta.y = value;
            m_rectTransform.sizeDelta = sizeDelta;
        }
    }
    public float length
    {
        get { return m_rectTransform.sizeDelta.x; }
        set
        {
            Vector2 sizeDelta = m_rectTransform.sizeDelta;
            sizeDelta.x = value;
            m_rectTransform.sizeDelta = sizeDelta;
        }
    }

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        lineImage = GetComponent<Image>();
        SetAlignment(m_lineAlignment);
    }

    public void SetAlignment(LineAlignment alignment)
    {
        m_lineAlignment = alignment;
        switch (alignment)
        {
            case LineAlignment.LeftAlignment:
                m_rectTransform.pivot = new Vector2(0.0f, 0.5f);
                break;
            case LineAlignment.RightAlignment:
                m_rectTransform.pivot = new Vector2(1.0f, 0.5f);
                break;
            case LineAlignment.MiddleAlignment:
                m_rectTransform.pivot = new Vector2(0.5f, 0.5f);
                break;
        }
    }
}
