/*
 * Caches the child Button, the first Image found on this object or its children, and a UIImageList
 * in Awake. It exposes the first two as properties and keeps the button's interactable state and
 * its displayed image in step. Awake must run before SetButtonInteractable, or the fields are
 * still null.
 */
using UnityEngine;
using UnityEngine.UI;


//게임 내 영웅들 중에서 어떤 영웅의 강화 페이지를 볼 것인지 선택하는 카테고리 UI Button. 
public class UIHeroesSelectTapButton : MonoBehaviour
{
    //Components
    Button m_button = null;
    Image m_checkedImage = null;
    UIImageList m_buttonImage = null;

    //Property
    public Button UIButton
    {
        get
        {
            return this.m_button;
        }
    }

    public Image CheckedImage
    {
        get
        {
            return this.m_checkedImage;
        }
    }

    void Awake()
    {
        this.m_button = this.GetComponentInChildren<Button>();
        this.m_checkedImage = this.GetComponentInChildren<Image>();
        this.m_buttonImage = this.GetComponentInChildren<UIImageList>();
    }

    public void SetButtonInteractable(bool bInteractable)
    {
        this.m_button.interactable = bInteractable;
        if (bInteractable)
        {
            // Image index 0 goes with the interactable state and index 1 with the disabled state.
            this.m_buttonImage.SetImage(0, false);
        }
        else
        {
            this.m_buttonImage.SetImage(1, false);
        }
    }
}
