/*
 * Takes the second and third child Text components and lets callers set the third's string, so at
 * least three are required.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITripleTextButton : UIDoubleTextButton
{
    protected Text m_thirdText;

    public string ThirdText { set { m_thirdText.text = value; } }

    protected override void OnAwake()
    {
        Text[] textArray = GetComponentsInChildren<Text>();
        m_secondText = textArray[1];
        m_thirdText = textArray[2];
    }
}
