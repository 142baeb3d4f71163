/*
 * Spaces a column of RectTransforms evenly down the preferred height of a text and places this
 * object just below the text's center.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISortLine : MonoBehaviour
{
    [SerializeField]
    private Text m_targetText;
    private float sortHeight;

    public RectTransform[] objectList;

    public void SortLine()
    {
        if (objectList.Length > 0)
        {
            // Example: preferredHeight 120 with three objects gives 30. The first object stays
            // put, and the next two move to its y minus 30 and minus 60.
            sortHeight = m_targetText.preferredHeight / (objectList.Length + 1);
            // Line Center - ObjHeight / 2 - Margin
            this.transform.localPosition = new Vector3(0, m_targetText.rectTransform.localPosition.y - sortHeight / 2 - 7, 0);
            Vector3 objPosition = objectList[0].localPosition;
            for(int i = 1;i < objectList.Length;++i)
            {
                objPosition.y -= sortHeight;
                objectList[i].localPosition = objPosition;
            }
        }
    }
}
