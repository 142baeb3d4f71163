/*
 * Gathers every UIHeroesSelectTap below this object once in Awake and then drives them as a group.
 * UpdateInfo forwards the refresh to each tab. ClickRadioButton toggles their checked images so
 * that they behave like radio buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroesSelectTapController : MonoBehaviour 
{
    UIHeroesSelectTap[] m_selectTapArray = null;

    //Property
    public UIHeroesSelectTap[] SelectTapArray
    {
        get
        {
            return this.m_selectTapArray;
        }
    }

	void Awake ()
    {
        this.m_selectTapArray = GetComponentsInChildren<UIHeroesSelectTap>();
    }

    //업그레이드 시 한번 호출
    public void UpdateInfo()
    {
        for (int i = 0; i < this.m_selectTapArray.Length; i++)
        {
            this.m_selectTapArray[i].UpdateInfo();
        }
    }

    public void ClickRadioButton(int index)
    {
        for (int i = 0; i < this.m_selectTapArray.Length; i++)
        {
            // Only the chosen tab's CheckedImage is hidden. For example, with index 1 of three
            // tabs, tab 1 is hidden and tabs 0 and 2 are shown. An out-of-range index shows all of
            // them.
            if (index == i)
            {
                this.m_selectTapArray[i].SelectButton.CheckedImage.enabled = false;
            }
            else
            {
                this.m_selectTapArray[i].SelectButton.CheckedImage.enabled = true;
            }
        }
    }
}
