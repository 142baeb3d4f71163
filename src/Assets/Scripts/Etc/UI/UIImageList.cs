/*
 * Swaps the sprite of this object's Image among a serialized sprite array by index and remembers
 * the chosen index. Both public setters go through _SetImage, and subclasses hook OnAwake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageList : MonoBehaviour
{
    RectTransform m_rectTranform = null;

    [SerializeField] public Sprite[] Images;

    Image m_image = null;

    public RectTransform    rectTransform { get { if( m_rectTranform == null ) m_rectTranform = GetComponent<RectTransform>(); return m_rectTranform; } }
    public Image            image { get { return m_image; } }

    int     m_currentImageIndex = 0;
    public int currentImageIndex { get { return  m_currentImageIndex; } }

    // Use this for initialization
    void Awake()
    {
        m_image = GetComponent<Image>();
        OnAwake();
    }

	/// <summary>
	/// With bResize, the sprite's native size is applied and then scaled; for example, a 100x40
	/// sprite at a scale of 0.5 becomes 50x20.
	/// </summary>
	public void	SetImage( int index, bool bResize = false, float resizeScale = 1.0f )
    {
        if( _SetImage( index ) == false ) return;

        if( bResize == true )
        {
            m_image.SetNativeSize();

            Vector2 size = m_image.rectTransform.sizeDelta;

            size.x *= resizeScale;
            size.y *= resizeScale;

            m_image.rectTransform.sizeDelta = size;
        }
    }

    public void SetImageWithAlpha( int index, float alphaValue = 1.0f )
    {
        if( _SetImage( index ) == false ) return;

        Color changeColor = m_image.color;
        changeColor.a = alphaValue;
        m_image.color = changeColor;
    }

    bool _SetImage( int index )
    {
        // Fetches the Image lazily so the setters work even when called before Awake.
        if( m_image == null )
        {
            m_image = GetComponent<Image>();
        }
        // An index at or past the array length leaves the sprite and current index unchanged and
        // makes callers skip their extra steps.
        if( index >= Images.Length )
        {
            return false;
        }

        m_image.sprite = Images[index];
        m_currentImageIndex = index;

        return true;
    }

    protected virtual void OnAwake() { }
}
