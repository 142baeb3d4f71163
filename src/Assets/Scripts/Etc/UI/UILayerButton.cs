/*
 * Wraps a Button together with its first child Text and an optional UIImageList on the same
 * object. All three are cached in Awake before the OnAwake hook runs, so subclass overrides can
 * use them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILayerButton : MonoBehaviour
{
    protected Button        m_button    = null;
    protected Text          m_buttonText = null;
    protected UIImageList   m_buttonImage = null;

    public RectTransform    buttonTextTM = null;            // 버튼 중앙의 텍스트의 Rect Transform

    public    Button    UIButton  { get { return m_button; } }
    public    Text      ButtonText { get { return m_buttonText; } }
    public    UIImageList ImageList { get { return m_buttonImage; } }

	void Awake () {
        m_button        = GetComponent<Button>();
        m_buttonText    = GetComponentInChildren<Text>();
        m_buttonImage   = GetComponent<UIImageList>();

        OnAwake();
	}

    /// <summary>
    /// Unless bImageAutoChange is false, the image follows the state: sprite 0 when interactable
    /// and sprite 1 when not.
    /// </summary>
    public void SetButtonInteractable( bool bInteractable, bool bImageAutoChange = true ) {
        m_button.interactable = bInteractable;

        // 버튼 이미지가 버튼의 상태에 따라 방법이 자동으로 바뀌게 설정할래?
        if( bImageAutoChange == true )
        {
            SetButtonImage( bInteractable );
        }
    }

    // if state is true first image, else second image
    public void SetButtonImage( bool state )
    {
        // Buttons without a UIImageList skip image swapping, and a list holding a single sprite
        // ignores index 1.
        if( m_buttonImage == null )
        {
            return;
        }

        if( state == true )
        {
            m_buttonImage.SetImage( 0 );
        }
        else
        {
            m_buttonImage.SetImage( 1 );
        }
    }

    protected virtual void OnAwake() { }
}
