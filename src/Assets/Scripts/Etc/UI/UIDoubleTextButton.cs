/*
 * Adds a second caption to a layer button. The base Awake binds the first child Text as
 * ButtonText, then OnAwake here binds the second.
 */
using UnityEngine;
using UnityEngine.UI;

//
// 텍스트 두개로 이루어진 버튼
//
public class UIDoubleTextButton : UILayerButton
{
    protected Text              m_secondText = null;
    public RectTransform        secondTextTM = null;        // 텍스트의 두번째 트랜스폼 정보
    

    public Text SecondText
    {
        get
        {
            return m_secondText;
        }
    }

    protected override void OnAwake()
    {
        Text[] components   = GetComponentsInChildren<Text>();
        m_secondText        = components[1];
    }
}
