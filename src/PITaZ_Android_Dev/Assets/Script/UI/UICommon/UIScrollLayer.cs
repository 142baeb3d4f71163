/*
 * Scrolls a vertical stack of UIScrollLayerCell children inside a viewport. Drag events and scroll
 * deltas go through a required BlScrolling component, which reports position changes back through
 * MoveScroll. MoveScroll adds the delta to a shared offset and moves the first cell.
 * SortCellPosition then stacks every later cell directly under the one before it. RefreshLayerSize
 * and AddList keep each cell's start and end offsets and the scroller's end position in step with
 * the total cell height. Each frame UpdateCells turns off cells whose span lies outside the
 * visible window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#region UIScrollLayer

/// <summary>
/// Because of RequireComponent, the GetComponent&lt;BlScrolling&gt; call in Awake finds a scroller.
/// </summary>
[RequireComponent(typeof(BlScrolling))]
public class UIScrollLayer : MonoBehaviour
{
    private RectTransform m_rectTransform = null;
    private Image m_backgroundImage = null;

    private BlScrolling m_scrolling = null;
    /// <summary>
    /// Scroll offset accumulated from every applied delta; UpdateCells uses its y as the bottom
    /// edge of the visible window.
    /// </summary>
    private Vector2 m_offsetPosition = Vector2.zero;
    /// <summary>
    /// Running total of cell heights; its y is the end offset of the last cell laid out.
    /// </summary>
    private Vector2 m_maxOffsetPosition = Vector2.zero;
    
    /// <summary>
    /// When true, UpdateCells hides cells outside the window; when false, cell active states are
    /// left as they are.
    /// </summary>
    public bool disableHideCell = true;

    /// <summary>
    /// List order is stacking order, from top to bottom.
    /// </summary>
    private List<UIScrollLayerCell> m_cellList = new List<UIScrollLayerCell>();

    public Vector2 OffsetPosition
    {
        get
        {
            return m_offsetPosition;
        }

        set
        {
            m_offsetPosition = value;
        }
    }

    /// <summary>
    /// Subclass hooks, each called after the base Awake, Start or Update work is done.
    /// </summary>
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
        /*
         * Add Image Component for Scroll Event
         */
        m_backgroundImage = gameObject.AddComponent<Image>();
        // Uses the default GetComponentsInChildren, so cells that are inactive at Awake are not
        // collected.
        m_cellList.AddRange(GetComponentsInChildren<UIScrollLayerCell>());

        // Alpha is set to zero so the added Image draws nothing over the cells.
        Color color = m_backgroundImage.color;
        color.a = 0;
        m_backgroundImage.color = color;

        m_scrolling = GetComponent<BlScrolling>();
        // Deltas reported by the scroller take the same path as OnMoveScroll.
        m_scrolling.UpdatePositionCallback += MoveScroll;
        m_scrolling.ScrollSensitive = 0.7f;
        // The layer's own size is the viewport height that UpdateCells adds to the offset.
        m_scrolling.ScrollScreenSize = m_rectTransform.sizeDelta;

        OnAwake();
    }

    void Start()
    {
        if (m_cellList.Count > 0)
        {
            // Anchors the container of the first cell to its parent's top centre.
            RectTransform rect = m_cellList[0].transform.parent.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0.5f, 1.0f);
            rect.anchorMax = new Vector2(0.5f, 1.0f);
            rect.anchorMin = new Vector2(0.5f, 1.0f);
        }

        // SortCellPosition runs after RefreshLayerSize and overwrites the positions of every cell
        // but the first, so only cell 0 keeps the offset-based position.
        RefreshLayerSize();
        SortCellPosition();

        OnStart();
    }

    void Update()
    {
        // The scroller steps before UpdateCells, so visibility is computed from the offset as it
        // stands after that step.
        m_scrolling.OnUpdate();
        UpdateCells();

        OnUpdate();
    }

    public void OnMoveScroll(Vector2 deltaPos)
    {
        MoveScroll(deltaPos);
    }

    void MoveScroll(Vector2 deltaPos)
    {
        // Both offsets are running sums, so one NaN delta would corrupt them for good; such deltas
        // are dropped.
        if (float.IsNaN(deltaPos.x) || float.IsNaN(deltaPos.y))
        {
            return;
        }

        // Empty Cells Return
        if (m_cellList.Count == 0)
        {
            return;
        }

        m_offsetPosition += deltaPos;
        m_scrolling.CurrentOffsetPosition += deltaPos;

        // Only the first cell moves by the delta; SortCellPosition carries the rest along with it.
        Vector3 pos = m_cellList[0].rectTransform.localPosition;
        pos.y += deltaPos.y;
        m_cellList[0].rectTransform.localPosition = pos;

        SortCellPosition();
    }

    /// <summary>
    /// With cell 0 at y=0 and height 100, cell 1 goes to y=-100; if cell 1 is 50 tall, cell 2 goes
    /// to y=-150.
    /// </summary>
    public void SortCellPosition()
    {
        int count = m_cellList.Count;

        for (int i = 1; i < count; ++i)
        {
            Vector3 pos = m_cellList[i - 1].rectTransform.localPosition;
            pos.y -= m_cellList[i - 1].rectTransform.sizeDelta.y;
            m_cellList[i].rectTransform.localPosition = pos;
        }
    }

    /// <summary>
    /// Appends one cell's span: with a running total of 300 and a node 100 tall, the node covers
    /// offsets 300 to 400.
    /// </summary>
    public void AddList(UIScrollLayerCell node)
    {
        node.OffsetStartPosition = m_maxOffsetPosition.y;
        m_maxOffsetPosition.y += node.RectSize.y;
        node.OffsetEndPosition = m_maxOffsetPosition.y;

        Vector2 endPosition = m_maxOffsetPosition;
        endPosition.y -= m_rectTransform.sizeDelta.y;
        m_scrolling.EndPosition = endPosition;

        // A new node is first placed half the last cell's height below it; the first node added
        // keeps its current position.
        if (m_cellList.Count > 0)
        {
            var lastNode = m_cellList[m_cellList.Count - 1];
            Vector2 newPosition = lastNode.rectTransform.localPosition;
            newPosition.y -= lastNode.RectSize.y * 0.5f;
            node.rectTransform.localPosition = newPosition;
        }

        m_cellList.Add(node);
    }

    /// <summary>
    /// Rebuilds every cell's start and end offsets from zero, in list order.
    /// </summary>
    public void RefreshLayerSize()
    {
        m_maxOffsetPosition = Vector2.zero;

        int count = m_cellList.Count;

        for (int i = 0; i < count; ++i)
        {
            m_cellList[i].OffsetStartPosition = m_maxOffsetPosition.y;
            Vector3 pos = m_maxOffsetPosition;
            pos.y += m_offsetPosition.y;
            m_cellList[i].rectTransform.localPosition = pos;

            m_maxOffsetPosition.y += m_cellList[i].rectTransform.sizeDelta.y;
            m_cellList[i].OffsetEndPosition = m_maxOffsetPosition.y;
        }

        // The end position is total height minus viewport height: cells totalling 1000 in a 600
        // viewport give 400.
        Vector2 endPosition = m_maxOffsetPosition;
        endPosition.y -= m_rectTransform.sizeDelta.y;
        m_scrolling.EndPosition = endPosition;
    }

    /// <summary>
    /// With offset 300 and viewport 600, the window is 300 to 900; a cell spanning 100 to 250 is
    /// hidden and one spanning 250 to 400 is shown.
    /// </summary>
    void UpdateCells()
    {
        if (!disableHideCell)
        {
            return;
        }

        float topOffsetPosition = m_offsetPosition.y + m_scrolling.ScrollScreenSize.y;
        float bottomOffsetPosition = m_offsetPosition.y;

        int count = m_cellList.Count;
        for (int i = 0; i < count; ++i)
        {
            // A cell whose edge exactly touches the window still counts as visible.
            if (m_cellList[i].OffsetEndPosition < bottomOffsetPosition || m_cellList[i].OffsetStartPosition > topOffsetPosition)
            {
                m_cellList[i].gameObject.SetActive(false);
            }

            else
            {
                m_cellList[i].gameObject.SetActive(true);
            }
        }
    }
    #region BlScrolling

    // PointDown
    public void OnPointDown(BaseEventData data)
    {
        // Each pointer handler ignores its event data and only forwards the call to the scroller.
        if (m_scrolling != null)
        {
            m_scrolling.OnPointDown();
        }
    }

    // PointDrag
    public void OnPointDrag(BaseEventData data)
    {
        if (m_scrolling != null)
        {
            m_scrolling.OnPointDrag();
        }
    }

    public void OnPointBeginDrag(BaseEventData data)
    {
        if (m_scrolling != null)
        {
            m_scrolling.OnPointBeginDrag();
        }
    }

    public void OnPointEndDrag(BaseEventData data)
    {
        if (m_scrolling != null)
        {
            m_scrolling.OnPointEndDrag();
        }
    }
    #endregion
}
#endregion
