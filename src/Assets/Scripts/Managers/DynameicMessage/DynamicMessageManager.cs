/*
 * Queues dynamic messages and shows them one at a time through a small pool of pooled controller
 * prefabs. SendEvent builds data through the factory and adds it to both a pending queue and a
 * capped history queue. OnUpdate takes at most one pending message per frame while no message is
 * on show. Controllers report back through OnControllerCallback. On Show and on Closing the
 * visible list is restacked, and a closing controller leaves the visible list before it finishes.
 * Alignment orders stay contiguous, and the list sorts newest first with each entry stacked below
 * the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicMessageManager : BlMonoBehaviourObject
{

    #region Constant
    /// <summary>
    /// OnUpdate only starts a message while fewer than this many are in m_showList, so with 1 a new
    /// message waits until the current one starts closing.
    /// </summary>
    const int maxShowObject = 1;
    /// <summary>
    /// Upper limit on instantiated controllers. Closing controllers have already left m_showList,
    /// so several can still be in use while a new one opens.
    /// </summary>
    const int maxObjectCount = 3;
    const int maxMessageRecordCount = 20;
    #endregion

    #region MemberVariable
    public GameObject m_controllerPrefab;

    DynamicMessageFactory m_messageFactroy = new DynamicMessageFactory();

    Queue<DynamicMessageData> m_readyQueue = new Queue<DynamicMessageData>();
    /// <summary>
    /// History of sent messages that the shown code only fills, separate from the display queue.
    /// </summary>
    Queue<DynamicMessageData> m_messageQueue = new Queue<DynamicMessageData>();

    List<DynamicMessageController> m_controllerPool;
    List<DynamicMessageController> m_showList = new List<DynamicMessageController>();
    #endregion

    #region MonoBehaviour
    protected override void OnAwake()
    {
        // The capacity matches the pool limit, so the list never grows past its initial
        // allocation.
        m_controllerPool = new List<DynamicMessageController>(maxObjectCount);
    }

    protected override void OnUpdate()
    {
        // At most one message is dequeued per frame, even when several are pending.
        if (m_readyQueue.Count > 0 && m_showList.Count < maxShowObject)
        {
            ShowMessage(m_readyQueue.Dequeue());
        }
    }
    #endregion

    #region PublicMethod
    /// <summary>
    /// 发送动态信息
    /// </summary>
    /// <param name="type">发送信息种类</param>
    /// <param name="data">发送信息包含信息</param>
    public void SendEvent(DynamicMessageType type, params object[] data)
    {
        DynamicMessageData messageData = m_messageFactroy.BuildMessageData(type, data);
        m_readyQueue.Enqueue(messageData);

        // The check runs before the enqueue, so the history can hold up to 21 entries: at 21 one
        // is removed and one added, leaving 21.
        if (m_messageQueue.Count > maxMessageRecordCount)
        {
            m_messageQueue.Dequeue();
        }
        m_messageQueue.Enqueue(messageData);
    }
    #endregion

    #region PrivateMethod
    private void ShowMessage(DynamicMessageData messageData)
    {
        // The message was already dequeued in OnUpdate, so if no controller is free it is not
        // shown and is not put back.
        DynamicMessageController controller = GetController();

        if (controller == null)
            return;

        m_showList.Add(controller);
        // The order equals the list count after the add, so the newest visible message gets the
        // highest order (1, 2, 3, …).
        controller.Initialize(messageData, m_showList.Count, OnControllerCallback);
        controller.Show(true, new Vector3(0, 50, 0), new Vector3(0, 0, 0), new Vector3(0, 50, 0));
        AlignmentMessage();
    }

    private void OnControllerCallback(DynamicMessageController sender, DynamicMessageStatus status, params object[] data)
    {
        switch (status)
        {
            case DynamicMessageStatus.Ready:
                break;
            case DynamicMessageStatus.Opening:
                break;
            case DynamicMessageStatus.Show:
                AlignmentMessage();
                break;
            case DynamicMessageStatus.Closing:
                // The current position is saved so the close animation starts from where the
                // message sits now. Sibling index 0 draws it behind the other UI children.
                sender.closeAnimationPosition = sender.rectTransform.localPosition;
                sender.rectTransform.SetSiblingIndex(0);

                // This guard keeps a repeated Closing report from removing the controller twice
                // and renumbering the others again.
                if (m_showList.Contains(sender))
                {
                    RemoveShowMessage(sender);
                    AlignmentMessage();
                }
                break;
            case DynamicMessageStatus.Finish:
                sender.Reset();
                break;
            default:
                break;
        }
    }

    private DynamicMessageController GetController()
    {
        DynamicMessageController result = null;

        int count = m_controllerPool.Count;
        for (int i = 0; i < count; i++)
        {
            // The loop does not break, so when several controllers are free the last inactive one
            // in the pool is chosen.
            if (m_controllerPool[i].gameObject.activeSelf)
                continue;
            result = m_controllerPool[i];
        }

        // A new controller is created only when none is free and the pool is below 3. Otherwise
        // the result stays null.
        if (m_controllerPool.Count < maxObjectCount && result == null)
        {
            result = Instantiate<GameObject>(m_controllerPrefab).GetComponent<DynamicMessageController>();

            result.rectTransform.SetParent(transform);
            result.rectTransform.localScale = Vector3.one;
            result.gameObject.SetActive(false);
            m_controllerPool.Add(result);
        }

        return result;
    }

    private void RemoveShowMessage(DynamicMessageController controller)
    {
        int alignmentOrder = controller.alignmentOrder;
        m_showList.Remove(controller);

        int count = m_showList.Count;
        for (int i = 0; i < count; i++)
        {
            // Closes the gap left by the removed order. For example, removing order 2 from orders
            // 1, 2, 3 turns 3 into 2, keeping the orders contiguous from 1.
            if (m_showList[i].alignmentOrder > alignmentOrder)
            {
                m_showList[i].alignmentOrder--;
            }
        }
    }

    private void AlignmentMessage()
    {
        // Sorts by descending order, so the newest message comes first and sits at the top
        // position.
        m_showList.Sort((DynamicMessageController c1, DynamicMessageController c2) => {
            return -c1.alignmentOrder.CompareTo(c2.alignmentOrder);
        });

        Vector3 pos = Vector3.zero;
        Vector3 size = Vector3.zero;

        int count = m_showList.Count;
        for (int i = 0; i < count; i++)
        {
            // Opening controllers get a target for their open animation, while Show controllers
            // are moved at once. Any other status keeps its position but still takes up space in
            // the stack.
            if (m_showList[i].data.status == DynamicMessageStatus.Opening)
                m_showList[i].openAnimationPosition = pos;
            else if (m_showList[i].data.status == DynamicMessageStatus.Show)
                m_showList[i].rectTransform.localPosition = pos;

            // Each entry pushes the next one down by its height plus 10. For example, heights of
            // 40 and 30 place the entries at y 0 and -50, and the next would go at -90.
            size.y = m_showList[i].rectTransform.sizeDelta.y + 10;
            pos.y -= size.y;
        }
    }
    #endregion
}
