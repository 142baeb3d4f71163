/*
 * Wraps one content object for BlTable. The table creates the cell under its mask, gives it
 * content through SetCellData and reads back its index, activation flag and size. The cell
 * forwards pointer and drag events to its table so a drag starting on a cell still scrolls the
 * list, while a click marks the cell as selected.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class BlTableCell : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until content is assigned, so a fresh cell matches no item index in
    /// GetReusableCell.
    /// </summary>
    private int             m_cellIndex = -1;
    private RectTransform   m_rectTransform;
    private RectTransform   m_dataTransform;
    private BlTable         m_table;
    /// <summary>
    /// True while the table has claimed this cell for the current layout pass.
    /// </summary>
    private bool            m_bActivated;

    private EventTrigger    m_eventTrigger;
    private Vector2         m_tableOffsetPosition;   

    public RectTransform RectTransform      { get { return m_rectTransform; } }
    public RectTransform DataTransform      { get { return m_dataTransform; } set { m_dataTransform = value; } }
    public BlTable Table                    { set { m_table = value; } }
    public int Index                        { get { return m_cellIndex; } set { m_cellIndex = value; } }
    public bool IsActivated                 { get { return m_bActivated; } set { m_bActivated = value; } }
    public Vector2 TableOffsetPosition      { get { return m_tableOffsetPosition; } set { m_tableOffsetPosition = value; } }

    /// <summary>
    /// Awake runs during AddComponent on an active object, so these exist before the table calls
    /// SetParent.
    /// </summary>
    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();    
        InitEventMessage();
    }

    public void SetParent(RectTransform parentTM)
    {
        m_rectTransform.SetParent(parentTM);
        m_rectTransform.localPosition = Vector3.zero;
        m_rectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// The content's local scale is saved and restored around SetParent. The cell then takes the
    /// content's size, which the table uses as the cell's size.
    /// </summary>
    public void SetCellData(RectTransform dataTM, int index)
    {
        m_cellIndex = index;

        m_dataTransform = dataTM;
        Vector3 scale = m_dataTransform.localScale;

        m_dataTransform.SetParent(m_rectTransform);
        m_dataTransform.localPosition = Vector3.zero;
        m_dataTransform.localScale = scale;

        m_rectTransform.sizeDelta = m_dataTransform.sizeDelta;
    }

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
        m_table.OnPointDown(data);
    }

    public void OnPointUp(BaseEventData data)
    {
        m_table.OnPointUp(data);
    }

    /// <summary>
    /// A click selects this cell on the table instead of being forwarded.
    /// </summary>
    public void OnPointClick(BaseEventData data)
    {
        m_table.SelectedCell = this;
    }

    public void OnPointDrag(BaseEventData data)
    {
        m_table.OnPointDrag(data);
    }

    public void OnPointBeginDrag(BaseEventData data)
    {
        m_table.OnPointBeginDrag(data);
    }

    public void OnPointEndDrag(BaseEventData data)
    {
        m_table.OnPointEndDrag(data);
    }
}
