/*
 * Lays out a scrolling list of cells inside a mask it creates, building only as many cell objects
 * as fit in view and recycling them as the offset moves. A BlITableUser component on the same
 * object supplies mask geometry, gap, item count and the content for each index. Optional
 * BlScrolling and BlTableAnimation components drive offset changes and an entry animation. A
 * scroll calls MoveCellPosition, which shifts the cells and runs UpdateCellList. The first time an
 * index is laid out, UpdateCellList caches that cell's position and size. Those caches bound the
 * scroll range and can be saved to and restored from a BlMemoryStream.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BlTable : MonoBehaviour
{
    public enum Alignment
    {
        Vertical,
        Horizontal
    }

    private bool                        m_bInitialize = false;

    private RectTransform               m_rectTransform;
    private BlITableUser                m_userTable;
    private GameObject                  m_maskObject;
    private RectTransform               m_maskTransform;
    /// <summary>
    /// Scroll offset along the alignment axis, in the same space as the cached relative positions.
    /// A cell is visible when its cached span overlaps the range from offset to offset plus the
    /// mask size.
    /// </summary>
    private Vector2                     m_offsetPosition;
    /// <summary>
    /// Furthest allowed offset. It is recomputed from the caches before each move and handed to the
    /// scrolling component as its end position.
    /// </summary>
    private Vector2                     m_maxOffsetPosition;
    private Alignment                   m_alignment;

    private EventTrigger                m_eventTrigger;             // Table EventTirgger
    private List<BlTableCell>           m_cellList = new List<BlTableCell>();
    private BlTableCell                 m_selectedCell;

    /// <summary>
    /// Start position of each index already laid out, filled in index order, with index 0 at
    /// m_firstCellGap. Together with m_cellSizeList it lets the table find the first visible index
    /// without asking the user for content.
    /// </summary>
    private List<Vector2>               m_cellRelativePositionList = new List<Vector2>();
    private List<Vector2>               m_cellSizeList = new List<Vector2>();
    /// <summary>
    /// Default gap, which Awake replaces with the user's value. Its cross-axis component shifts
    /// placed cells sideways.
    /// </summary>
    private Vector2                     m_cellGap = new Vector2(0.0f, 20.0f);
    private Vector2                     m_firstCellGap = new Vector2(0.0f, 5.0f);
    /// <summary>
    /// Half the mask size along the axis, which is the mask's leading edge measured from its
    /// centre. Cell placement is measured from this edge.
    /// </summary>
    private Vector2                     m_basisPosition = Vector2.zero;

    private BlTableAnimation            m_tableAnimation;
    /// <summary>
    /// Index of the cell being animated, or -1. It only becomes non-negative when a
    /// BlTableAnimation component exists, which is why later checks can call the animation without
    /// testing it for null.
    /// </summary>
    private int                         m_animationCellIndex = -1;
    private int                         m_numberOfCellData;
    private BlScrolling                 m_scrolling;

    /// <summary>
    /// Cells added through AddBackground. They move with every scroll but UpdateCellList never
    /// reuses or places them.
    /// </summary>
    private List<BlTableCell>           m_backgroundList = new List<BlTableCell>();

    public List<BlTableCell> CellList    { get { return m_cellList; } }

    public Alignment TableAlignment
    {
        get { return m_alignment; }
        set { m_alignment = value; }
    }

    public BlTableCell SelectedCell
    {
        get { return m_selectedCell; }
        set { m_selectedCell = value; }
    }

    public bool IsAnimation
    {
        get
        {
            bool bAnimation = false;
            if(m_animationCellIndex >= 0)
            {
                bAnimation = true;
            }

            return bAnimation;
        }
    }

    /// <summary>
    /// The component lookups come before InitMask because UpdateMask reads the user's mask geometry
    /// and pushes the mask size to the scrolling component. The stored item count lets a later
    /// UpdateCellList tell whether items were added.
    /// </summary>
    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_userTable = GetComponent<BlITableUser>();
        m_tableAnimation = GetComponent<BlTableAnimation>();
        m_scrolling = GetComponent<BlScrolling>();

        InitMask();
        InitEventMessage();

        m_cellGap = m_userTable.DistanceOfBetweenCell();
        m_numberOfCellData = m_userTable.NumberOfCellDataInTable(this);

        if (m_scrolling != null)
        {
            // Every scroll step reaches the table through this callback.
            m_scrolling.UpdatePositionCallback += MoveCellPosition;
        }
    }

    void Start ()
    {
        UpdateCellList ();    // Cell List Update

        m_bInitialize = true;
	}

    /// <summary>
    /// Scrolling is ticked every frame, and its callback may move cells. When the animation reports
    /// it is finished, the index is cleared, so the next layout places that cell normally again.
    /// </summary>
    private void Update ()
    {
        if(m_scrolling != null)
        {
            m_scrolling.OnUpdate();
        }

        if (m_tableAnimation != null && m_animationCellIndex >= 0)
        {
            if (m_tableAnimation.UpdateAnimation())
            {
                m_animationCellIndex = -1;
                m_tableAnimation.EndAnimation();
            }
        }
    }

    /// <summary>
    /// OnEnable also runs once before Start. The flag skips that first call so the initial layout
    /// happens in Start, while later re-enables refresh the list.
    /// </summary>
    private void OnEnable()
    {
        if(m_bInitialize)
        {
            UpdateCellList();
        }
    }

    private void InitMask()
    {
        // The mask object becomes the parent of every cell. The Image gives the Mask a shape and
        // showMaskGraphic false hides it, so cells are clipped to the mask rectangle.
        m_maskObject = new GameObject("Mask", typeof(RectTransform));
        m_maskObject.AddComponent<UnityEngine.UI.Image>();
        m_maskObject.AddComponent<UnityEngine.UI.Mask>().showMaskGraphic = false;

        m_maskTransform = m_maskObject.GetComponent<RectTransform>();
        UpdateMask();
    }

    /// <summary>
    /// Can be called again after the user's geometry changes. With the test user (vertical, 640 by
    /// 800) the basis becomes (0, 400), the mask's top edge seen from its centre.
    /// </summary>
    public void UpdateMask()
    {
        m_maskTransform.SetParent(m_rectTransform, false);
        m_maskTransform.sizeDelta = m_userTable.MaskLayerSize(this);
        m_maskTransform.localPosition = m_userTable.MaskLayerPosition(this);

        m_basisPosition = AddVector2ByAlignment(Vector2.zero, m_maskTransform.sizeDelta / 2.0f);

        if(m_scrolling != null)
        {
            m_scrolling.ScrollScreenSize = m_maskTransform.sizeDelta;
        }
    }

    /// <summary>
    /// Rebuilds the visible set. Every cell is first marked inactive. Starting from the first
    /// cached index that reaches past the offset, cells are then reused, filled by the user and
    /// placed until one falls outside the mask or the index runs past the item count. Cells left
    /// inactive are hidden.
    /// </summary>
    public void UpdateCellList()
    {
        m_userTable.PreUpdateCellList();
        int numberOfCellData = m_userTable.NumberOfCellDataInTable(this);
        // With no items, every cell is flagged and hidden, and the caches and stored count stay as
        // they were.
        if (numberOfCellData == 0)
        {
            SetInactiveCellList();
            SetInactiveDisusingCell();

            return;
        }

        int startViewgingCell;
        Vector2 startCellviewingPos;
        startViewgingCell = GetStartViewingCellIndex();
        startCellviewingPos = GetCellRelativePosition(startViewgingCell);

        Vector2 nextCellPosition = startCellviewingPos;
        int nextCellIndex = startViewgingCell;

        //Animation
        if (startViewgingCell > m_animationCellIndex && m_animationCellIndex >= 0)
        {
            m_tableAnimation.EndAnimation();
            m_animationCellIndex = -1;
        }

        BlTableCell cellObject;
        int animationIndex = -1;
        // Index 0 is animated only when the item count grew since the last layout and the view
        // starts at the first item.
        if (m_tableAnimation != null && numberOfCellData > m_numberOfCellData && startViewgingCell == 0)
        {
            animationIndex = 0;
        }

        // Frees every cell so GetReusableCell can claim them. Cells placed below are reactivated
        // and the rest are hidden at the end.
        SetInactiveCellList();
        UpdateBackground();

        while (true)
        {
            // The size comes from the cache and is zero for an index never laid out, so a new
            // index is judged by its start alone. Example: with offset 0 and mask height 800, a
            // new index at y 805 fails because 805 is not below 800.
            Vector2 cellSize = GetCellSize(nextCellIndex);

            if (CheckCellViewingPossible(nextCellPosition, cellSize) == false)
            {
                break;
            }

            if (CellIndexValid(nextCellIndex) == false)
            {
                break;
            }

            cellObject = GetReusableCell(nextCellIndex);
            SendEventToUserToSetThisCell(cellObject, nextCellIndex);

            // The animation for this cell starts from its target position, and a running one is
            // ended first.
            if(animationIndex == nextCellIndex)
            {
                if(m_animationCellIndex >= 0)
                {
                    m_tableAnimation.EndAnimation();
                    m_animationCellIndex = -1;
                }

                m_tableAnimation.StartAnimation(cellObject, GetAbsoluteCellPositionInTableTransform(cellObject, nextCellPosition));
                m_animationCellIndex = animationIndex;
            }
            else if(m_animationCellIndex != nextCellIndex)
            {
                AttachCellToTableTransform(cellObject, nextCellPosition);
            }

            // While the animation runs, its target is refreshed on every layout, so scrolling
            // during the animation still lands the cell in the right place.
            if(m_tableAnimation != null && m_animationCellIndex >= 0 && m_animationCellIndex == nextCellIndex)
            {
                m_tableAnimation.EndPosition = GetAbsoluteCellPositionInTableTransform(cellObject, nextCellPosition);
            }

            // These calls only grow the caches: an index already cached keeps its first measured
            // size and position.
            AddCellSizeInList(cellObject, nextCellIndex);
            AddCellRelativePositionInList(nextCellPosition, nextCellIndex);

            cellObject.IsActivated = true;

            // Adds the cell's size along the axis plus the whole gap vector, though only the axis
            // component matters for placement. With zero gap and 100-high cells the positions run
            // 5, 105, 205 and so on.
            nextCellPosition += (GetCellSize(cellObject) + m_cellGap); 
            ++nextCellIndex;
        }

        // Stored after the loop so the next layout compares against this count to detect added
        // items.
        m_numberOfCellData = numberOfCellData;

        SetInactiveDisusingCell();
    }

    private void UpdateBackground()
    {
        
    }

    /// <summary>
    /// Wraps a background object in its own cell under the mask at a fixed offset. Scrolling moves
    /// it, but it is never recycled.
    /// </summary>
    public void AddBackground(RectTransform bgObject, Vector2 offsetPosition)
    {
        GameObject objCell = new GameObject("TableCell", typeof(RectTransform));
        BlTableCell cell = objCell.AddComponent<BlTableCell>();
        cell.Table = this;
        cell.SetParent(m_maskTransform);
        cell.SetCellData(bgObject, 0);
        cell.RectTransform.localPosition = offsetPosition;
        cell.TableOffsetPosition = offsetPosition;

        m_backgroundList.Add(cell);
    }

    private void SetInactiveCellList()
    {
        int cellCount = m_cellList.Count;
        for (int index = 0; index < cellCount; ++index)
        {
            m_cellList[index].IsActivated = false;
        }
    }

    private BlTableCell AddEmptyCell()
    {
        GameObject objCell = new GameObject("TableCell", typeof(RectTransform));
        BlTableCell cell = objCell.AddComponent<BlTableCell>();
        cell.Table = this;
        cell.SetParent(m_maskTransform);
        cell.IsActivated = false;

        m_cellList.Add(cell);

        return cell;
    }

    /// <summary>
    /// Returns the first cached index whose end reaches past the offset, or 0 when none does or
    /// nothing is cached. Example: cells at 5 and 105, each 100 high, with offset 150. The first
    /// ends at 105, short of 150, and the second ends at 205, so the result is index 1.
    /// </summary>
    private int GetStartViewingCellIndex()
    {
        int retStartViewingCell = 0;

        int aCellPositionCount = m_cellRelativePositionList.Count;
        for (int index = 0; index < aCellPositionCount; ++index)
        {
            Vector2 endRelativecellPosition;
            endRelativecellPosition = AddVector2ByAlignment(m_cellRelativePositionList[index], m_cellSizeList[index]);

            if (CompareCellPosition(endRelativecellPosition, m_offsetPosition) > 0)
            {
                retStartViewingCell = index;
                break;
            }
        }

        return retStartViewingCell;
    }

    /// <summary>
    /// An uncached index falls back to m_firstCellGap, where index 0 begins.
    /// </summary>
    private Vector2 GetCellRelativePosition(int cellIndex)
    {
        Vector2 retCellRelativePosition = Vector2.zero;
        if (m_cellRelativePositionList.Count > 0 && cellIndex < m_cellRelativePositionList.Count)
        {
            retCellRelativePosition = m_cellRelativePositionList[cellIndex];
        }
        else
        {
            retCellRelativePosition = m_firstCellGap;
        }

        return retCellRelativePosition;
    }

    /// <summary>
    /// A cell is visible when its end is not before the offset and its start lies before the offset
    /// plus the mask size, both compared along the axis only.
    /// </summary>
    private bool CheckCellViewingPossible(Vector2 nextCellPosition, Vector2 cellSize)
    {
        bool bViewable = false;

        Vector2 nextEndCellPosition = AddVector2ByAlignment(nextCellPosition, cellSize);
        if (CompareCellPosition(nextEndCellPosition, m_offsetPosition) > 0 &&
            CompareCellPosition(nextCellPosition, m_offsetPosition + m_maskTransform.sizeDelta) < 0)
        {
            bViewable = true;
        }

        return bViewable;
    }

    private bool CellIndexValid(int cellIndex)
    {
        bool bValid = false;

        if (cellIndex < m_userTable.NumberOfCellDataInTable(this))
        {
            bValid = true;
        }

        return bValid;
    }

    /// <summary>
    /// Prefers the cell already showing this index, so its content stays in place. Otherwise it
    /// takes the last inactive cell in the list, or creates a new one. The returned cell's
    /// GameObject is switched on here.
    /// </summary>
    private BlTableCell GetReusableCell(int cellIndex)
    {
        BlTableCell retReusableCell = null;

        int cellListcount = m_cellList.Count;
        for (int index = 0; index < cellListcount; ++index)
        {
            if (m_cellList[index].IsActivated == false)
            {
                retReusableCell = m_cellList[index];
            }

            if (m_cellList[index].Index == cellIndex)
            {
                retReusableCell = m_cellList[index];
                break;
            }
        }

        if (retReusableCell == null)
        {
            retReusableCell = AddEmptyCell();
        }

        retReusableCell.gameObject.SetActive(true);
        return retReusableCell;
    }

    /// <summary>
    /// Hides only the cells not claimed during this layout.
    /// </summary>
    private void SetInactiveDisusingCell()
    {
        int cellCount = m_cellList.Count;
        for (int index = 0; index < cellCount; ++index)
        {
            if (m_cellList[index].IsActivated == false)
            {
                m_cellList[index].gameObject.SetActive(false);
            }
        }
    }

    private bool ExistsInCurrentCellList(BlTableCell cellToCheck, int newCellIndex)
    {
        bool bExist = false;

        if (cellToCheck.Index == newCellIndex)
        {
            bExist = true;
        }

        return bExist;
    }

    /// <summary>
    /// The user fills or replaces the content. SetCellData reparents it into the cell and copies
    /// its size, which the later layout steps read.
    /// </summary>
    private void SendEventToUserToSetThisCell(BlTableCell cellToCheck, int newCellIndex)
    {
        RectTransform cellData = m_userTable.CellDataAtIndex(this, cellToCheck, newCellIndex);
        cellToCheck.SetCellData(cellData, newCellIndex);
    }

    private void AttachCellToTableTransform(BlTableCell cellToSet, Vector2 cellPosition)
    {
        Vector2 attachCellPosition = GetAbsoluteCellPositionInTableTransform(cellToSet, cellPosition);
        cellToSet.RectTransform.localPosition = attachCellPosition;
    }

    /// <summary>
    /// Turns a cached position into a local position under the mask. It takes the distance from the
    /// offset along the axis, moves it to the mask's leading edge, steps back half the cell's size
    /// for a centred pivot, then shifts sideways by the gap's cross component. Example, vertical:
    /// basis 400, offset 0, a cell at 5 that is 100 high gives -5, then 395, then 345.
    /// </summary>
    private Vector2 GetAbsoluteCellPositionInTableTransform(BlTableCell cellToSet, Vector2 cellPosition)
    {
        Vector2 absoluteCellPos = GetVector2Distance(m_offsetPosition, cellPosition);
        absoluteCellPos = AddVector2ByAlignment(m_basisPosition, absoluteCellPos);
        absoluteCellPos = AddVector2ByAlignment(absoluteCellPos, -(cellToSet.RectTransform.sizeDelta / 2.0f));
        absoluteCellPos = AddVector2ByReverseAlignment(absoluteCellPos, m_cellGap);

        return absoluteCellPos;
    }

    /// <summary>
    /// Keeps only the axis component, so adding it to a position advances along the axis only.
    /// </summary>
    private Vector2 GetCellSize(BlTableCell cellToCheck)
    {
        Vector2 cellSize = Vector2.zero;

        switch (m_alignment)
        {
            case Alignment.Vertical:
                {
                    cellSize.y = cellToCheck.RectTransform.sizeDelta.y;
                }
                break;

            case Alignment.Horizontal:
                {
                    cellSize.x = cellToCheck.RectTransform.sizeDelta.x;
                }
                break;
        }

        return cellSize;
    }

    /// <summary>
    /// Returns zero for an index not yet cached.
    /// </summary>
    private Vector2 GetCellSize(int cellIndex)
    {
        Vector2 cellSize = Vector2.zero;
        if (m_cellSizeList.Count > 0 && cellIndex < m_cellSizeList.Count)
        {
            cellSize = m_cellSizeList[cellIndex];
        }

        return cellSize;
    }

    private void AddCellSizeInList(BlTableCell cellToSet, int index)
    {
        AddCellSizeInList(cellToSet.RectTransform.sizeDelta, index);
    }

    /// <summary>
    /// Appends only when the index is at or past the end of the list, and always into the next free
    /// slot rather than at the index. Callers must therefore add entries in index order.
    /// </summary>
    public void AddCellSizeInList(Vector2 cellSize, int index)
    {
        if (index >= m_cellSizeList.Count)
        {
            m_cellSizeList.Add(cellSize);
        }
    }

    public void AddCellRelativePositionInList(Vector2 nextCell, int index)
    {
        if (index >= m_cellRelativePositionList.Count)
        {
            m_cellRelativePositionList.Add(nextCell);
        }
    }

    /// <summary>
    /// Adds the delta along the axis and zeroes the cross axis and z, so a scroll leaves each cell
    /// on the axis line until the next layout places it.
    /// </summary>
    private Vector3 AddOptimazeVector3ByAlignment(Vector3 cellPosition, Vector3 value)
    {
        switch (m_alignment)
        {
            case Alignment.Vertical:
                {
                    cellPosition.x = 0.0f;
                    cellPosition.z = 0.0f;
                    cellPosition.y += value.y;
                }
                break;

            case Alignment.Horizontal:
                {
                    cellPosition.y = 0.0f;
                    cellPosition.z = 0.0f;
                    cellPosition.x += value.x;
                }
                break;
        }

        return cellPosition;
    }

    /// <summary>
    /// Adds only the axis component of size and keeps the other component of cellPosition.
    /// </summary>
    private Vector2 AddVector2ByAlignment(Vector2 cellPosition, Vector2 size)
    {
        switch (m_alignment)
        {
            case Alignment.Vertical:
                {
                    cellPosition.y += size.y;
                }
                break;

            case Alignment.Horizontal:
                {
                    cellPosition.x += size.x;
                }
                break;
        }

        return cellPosition;
    }

    /// <summary>
    /// Adds the cross-axis component: x for a vertical table, y for a horizontal one.
    /// </summary>
    private Vector2 AddVector2ByReverseAlignment(Vector2 cellPosition, Vector2 size)
    {
        switch (m_alignment)
        {
            case Alignment.Vertical:
                {
                    cellPosition.x += size.x;
                }
                break;

            case Alignment.Horizontal:
                {
                    cellPosition.y += size.y;
                }
                break;
        }

        return cellPosition;
    }

    /// <summary>
    /// Returns position1 minus position2 along the axis, with the cross component left at zero.
    /// </summary>
    private Vector2 GetVector2Distance(Vector2 position1, Vector2 position2)
    {
        Vector2 position = Vector2.zero;

        switch (m_alignment)
        {
            case BlTable.Alignment.Vertical:
                {
                    position.y = position1.y - position2.y;
                }
                break;

            case BlTable.Alignment.Horizontal:
                {
                    position.x = position1.x - position2.x;
                }
                break;
        }

        return position;
    }

    /// <summary>
    /// Returns 1 when position1 is at or beyond position2 along the axis, within Mathf.Epsilon, and
    /// -1 otherwise. It never returns 0, so callers test for greater or less than zero.
    /// </summary>
    private int CompareCellPosition(Vector2 position1, Vector2 position2)
    {
        int retValue = -1;

        switch (m_alignment)
        {
            case Alignment.Vertical:
                {
                    if (position1.y >= position2.y - Mathf.Epsilon)
                    {
                        retValue = 1;
                    }
                }
                break;

            case Alignment.Horizontal:
                {
                    if (position1.x >= position2.x - Mathf.Epsilon)
                    {
                        retValue = 1;
                    }
                }
                break;
        }

        return retValue;
    }

    private float GetElementAboutAligment(Vector2 value)
    {
        float retValue = 0.0f;

        switch(m_alignment)
        {
            case Alignment.Vertical:
                {
                    retValue = value.y;
                }
                break;

            case Alignment.Horizontal:
                {
                    retValue = value.x;
                }
                break;
        }

        return retValue;
    }

    /// <summary>
    /// Uses the last item's cached end minus the mask size, clamped to zero when the content is
    /// shorter than the mask. Example, vertical, ten 100-high cells with no gap: the last starts at
    /// 905 and ends at 1005, giving a max offset y of 205. Until the last item is cached, the limit
    /// is one mask size past the current offset, so the range grows as cells are measured.
    /// </summary>
    private void SetMaxOffsetPosition()
    {
        int cellCount = m_userTable.NumberOfCellDataInTable(this) - 1;

        if(cellCount < 0)
        {
            cellCount = 0;
        }

        if (m_cellRelativePositionList.Count <= cellCount)
        {
            m_maxOffsetPosition = m_offsetPosition + m_maskTransform.sizeDelta;

            if (m_scrolling != null)
            {
                m_scrolling.EndPosition = m_maxOffsetPosition;
            }

            return;
        }

        m_maxOffsetPosition = m_cellRelativePositionList[cellCount];
        m_maxOffsetPosition += m_cellSizeList[cellCount];
        m_maxOffsetPosition -= m_maskTransform.sizeDelta;

        if(CompareCellPosition(m_maxOffsetPosition, Vector2.zero) == -1)
        {
            m_maxOffsetPosition = Vector2.zero;
        }

        if (m_scrolling != null)
        {
            m_scrolling.EndPosition = m_maxOffsetPosition;
        }
    }

    /// <summary>
    /// Ignores NaN deltas. The limit is refreshed before the move, then cells and backgrounds are
    /// shifted and the new offset is written back to the scrolling component. UpdateCellList then
    /// re-lays out and recycles the cells.
    /// </summary>
    private void MoveCellPosition(Vector2 deltaPos)
    {
        if(float.IsNaN(deltaPos.x) || float.IsNaN(deltaPos.y))
        {   
            return;
        }

        // The new offset takes only the axis part of the delta.
        Vector2 destPos = AddVector2ByAlignment(m_offsetPosition, deltaPos);
        SetMaxOffsetPosition();

        int cellCount = m_cellList.Count;

        for(int index = 0; index < cellCount; ++index)
        {
            Vector3 cellPos = m_cellList[index].RectTransform.localPosition;
            m_cellList[index].RectTransform.localPosition = AddOptimazeVector3ByAlignment(cellPos, deltaPos);
        }

        cellCount = m_backgroundList.Count;
        for(int index = 0; index < cellCount; ++index)
        {
            m_backgroundList[index].RectTransform.localPosition = AddOptimazeVector3ByAlignment(m_backgroundList[index].RectTransform.localPosition, deltaPos);
        }

        if(m_scrolling != null)
        {
            m_scrolling.CurrentOffsetPosition = destPos;
        }
        m_offsetPosition = destPos;

        UpdateCellList();
    }

    /// <summary>
    /// Writes the offset, the positions and the sizes in that order. LoadTableAllInfo reads them
    /// back in the same order, so the two methods must change together.
    /// </summary>
    public void SaveTableAllInfo(BlMemoryStream memoryStream)
    {
        SaveOffsetPosition(memoryStream);
        SaveRelativePosition(memoryStream);
        SaveCellSize(memoryStream);
    }

    public void SaveOffsetPosition(BlMemoryStream memoryStream)
    {
        memoryStream.Write(m_offsetPosition.x);
        memoryStream.Write(m_offsetPosition.y);
    }

    /// <summary>
    /// The layout is an int count followed by x and y floats for each entry, and SaveCellSize uses
    /// the same layout.
    /// </summary>
    public void SaveRelativePosition(BlMemoryStream memoryStream)
    {
        int count = m_cellRelativePositionList.Count;
        memoryStream.Write(count);

        for (int index = 0; index < count; ++index)
        {
            memoryStream.Write(m_cellRelativePositionList[index].x);
            memoryStream.Write(m_cellRelativePositionList[index].y);
        }
    }

    public void SaveCellSize(BlMemoryStream memoryStream)
    {
        int count = m_cellSizeList.Count;
        memoryStream.Write(count);

        for (int index = 0; index < count; ++index)
        {
            memoryStream.Write(m_cellSizeList[index].x);
            memoryStream.Write(m_cellSizeList[index].y);
        }
    }

    /// <summary>
    /// After restoring the caches and offset, it hides every cell object, recomputes the limit from
    /// the restored caches and lays out from the restored offset.
    /// </summary>
    public void LoadTableAllInfo(BlMemoryStream memoryStream)
    {
        LoadOffsetPosition(memoryStream);
        LoadRelativePosition(memoryStream);
        LoadCellSize(memoryStream);

        int cellCount = m_cellList.Count;
        for(int index = 0; index < cellCount; ++index)
        {
            m_cellList[index].gameObject.SetActive(false);
        }

        SetMaxOffsetPosition();
        UpdateCellList();
    }

    public void LoadOffsetPosition(BlMemoryStream memoryStream)
    {
        m_offsetPosition.x = memoryStream.ReadFloat();
        m_offsetPosition.y = memoryStream.ReadFloat();
    }

    /// <summary>
    /// Replaces the cache instead of appending to it, and a count of zero leaves it empty.
    /// </summary>
    public void LoadRelativePosition(BlMemoryStream memoryStream)
    {
        int count = memoryStream.ReadInt();

        if(m_cellRelativePositionList.Count > 0)
        {
            m_cellRelativePositionList.RemoveRange(0, m_cellRelativePositionList.Count);
        }

        for (int index = 0; index < count; ++index)
        {
            Vector2 cellRelativePosition;
            cellRelativePosition.x = memoryStream.ReadFloat();
            cellRelativePosition.y = memoryStream.ReadFloat();

            m_cellRelativePositionList.Add(cellRelativePosition);
        }
    }

    public void LoadCellSize(BlMemoryStream memoryStream)
    {
        int count = memoryStream.ReadInt();

        if(m_cellSizeList.Count > 0)
        {
            m_cellSizeList.RemoveRange(0, m_cellSizeList.Count);
        }

        for (int index = 0; index < count; ++index)
        {
            Vector2 cellRelativePosition;
            cellRelativePosition.x = memoryStream.ReadFloat();
            cellRelativePosition.y = memoryStream.ReadFloat();

            m_cellSizeList.Add(cellRelativePosition);
        }
    }

    public void SetScrollEnable(bool value)
    {
        if (m_scrolling != null)
        {
            m_scrolling.IsEnable = value;
        }        
    }

    public bool GetScrollEnable()
    {
        bool retValue = false;

        if(m_scrolling != null)
        {
            retValue = m_scrolling.IsEnable;
        }

        return retValue;
    }

    /// <summary>
    /// Without a scrolling component nothing moves, since the offset only changes through its
    /// callback.
    /// </summary>
    public void SetForceOffsetPosition(Vector2 offsetPosition)
    {        
        if(m_scrolling != null)
        {
            m_scrolling.SetForceOffsetPosition(offsetPosition);
        }
    }

    /// <summary>
    /// An index not yet cached scrolls to zero, the start of the list.
    /// </summary>
    public void SetForceOffsetPosition(int cellIndex)
    {
        Vector2 pos = Vector2.zero;

        if (cellIndex < m_cellRelativePositionList.Count)
        {
            pos = m_cellRelativePositionList[cellIndex];
        }

        SetForceOffsetPosition(pos);
    }

    public void SetForceScrolling(Vector2 destOffsetPos, float velocityMultiply = 1.0f)
    {
        if (m_scrolling != null)
        {
            m_scrolling.SetForceScrolling(destOffsetPos, velocityMultiply);
        }
    }

    /// <summary>
    /// Registers handlers on an EventTrigger added at runtime. Press and drag events go to the
    /// scrolling component, while the release and click handlers have empty bodies.
    /// </summary>
    private void InitEventMessage()
    {
        m_eventTrigger = gameObject.AddComponent<EventTrigger>();

        AddEventMessage((delegate (BaseEventData data) { OnPointDown(data); }), EventTriggerType.PointerDown);
        AddEventMessage((delegate (BaseEventData data) { OnPointUp(data); }), EventTriggerType.PointerUp);
        AddEventMessage((delegate (BaseEventData data) { OnPointClick(data); }), EventTriggerType.PointerClick);
        AddEventMessage((delegate (BaseEventData data) { OnPointDrag(data); }), EventTriggerType.Drag);
        AddEventMessage((delegate (BaseEventData data) { OnPointBeginDrag(data); }), EventTriggerType.BeginDrag);
        AddEventMessage((delegate (BaseEventData data) { OnPointEndDrag(data); }), EventTriggerType.EndDrag);
    }

    private void AddEventMessage(UnityEngine.Events.UnityAction<BaseEventData> func, EventTriggerType type)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(func);

        m_eventTrigger.triggers.Add(entry);
    }

    public void OnPointDown(BaseEventData data)
    {
        if (m_scrolling != null)
        {
            m_scrolling.OnPointDown();
        }
    }

    public void OnPointUp(BaseEventData data)
    {
        
    }

    public void OnPointClick(BaseEventData data)
    {
        
    }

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
}
