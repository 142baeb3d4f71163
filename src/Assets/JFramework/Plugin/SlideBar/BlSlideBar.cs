/*
 * Wraps a uGUI Slider on this GameObject, plus four related objects, behind one set of properties:
 * the foreground image, background image, text label and mask image. Awake runs InitProperty. It
 * keeps any object assigned in the inspector, looks up each missing one by child name under this
 * transform, and then caches the Image, Text and Mask components. Every property forwards straight
 * to a cached component, so none of them work until Awake has run, because the cached fields are
 * null before that.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlSlideBar : MonoBehaviour
{
    /// <summary>
    /// Taken from this same GameObject; the range, value, direction and event properties all read
    /// and write it.
    /// </summary>
    private Slider m_slider;

    public GameObject m_foreGround;
    private Image m_foreGroundImage;

    public GameObject m_backGround;
    private Image m_backGroundImage;

    public GameObject m_textObject;
    private Text m_text;

    public GameObject m_maskImageObject;
    private Image m_maskImage;
    private Mask m_maskComponent;

    /// <summary>
    /// Used only as the root for the by-name child lookups in InitProperty.
    /// </summary>
    private Transform m_transForm;

    //屬性
    public Slider SliderBar
    {
        get { return m_slider; }
    }

    public float MinValue
    {
        set { m_slider.minValue = value; }
        get { return m_slider.minValue; }
    }

    public float MaxValue
    {
        set { m_slider.maxValue = value; }
        get { return m_slider.maxValue; }
    }

    public float Value
    {
        // The Slider clamps to its range: with MinValue 0 and MaxValue 100, setting 150 stores
        // 100.
        set { m_slider.value = value; }
        get { return m_slider.value; }
    }

    public Slider.Direction SliderDirection
    {
        get { return m_slider.direction; }
        set { m_slider.direction = value; }
    }

    //滑動條事件
    public Slider.SliderEvent onValueChange
    {
        get { return m_slider.onValueChanged; }
        // Assigning replaces the whole event object, so listeners added to the previous one no
        // longer fire.
        set { m_slider.onValueChanged = value; }
    }

    //進度條圖片
    public Sprite ForeGroundImage
    {
        get { return m_foreGroundImage.sprite; }
        set { m_foreGroundImage.sprite = value; }
    }

    public Color ForeGroundColor
    {
        get { return m_foreGroundImage.color; }
        set { m_foreGroundImage.color = value; }
    }

    //進度條背景圖片
    public Sprite BackGroundImage
    {
        get { return m_backGroundImage.sprite; }
        set { m_backGroundImage.sprite = value; }
    }

    public Color BackGroundColor
    {
        get { return m_backGroundImage.color; }
        set { m_backGroundImage.color = value; }
    }

    //文字物件
    public Text Label
    {
        get { return m_text; }
    }

    public string Text
    {
        get { return m_text.text; }
        set { m_text.text = value; }
    }

    public Color TextColor
    {
        get { return m_text.color; }
        set { m_text.color = value; }
    }

    /// <summary>
    /// Toggles the whole text GameObject rather than the Text component; activeSelf reports only
    /// this object's own flag, even if a parent is inactive.
    /// </summary>
    public bool EnableText
    {
        get { return m_textObject.activeSelf; }
        set { m_textObject.SetActive(value); }
    }
    //文字字型
    public Font TextFont
    {
        get { return m_text.font; }
        set { m_text.font = value; }
    }

    //文字大小
    public int FontSize
    {
        get { return m_text.fontSize; }
        set { m_text.fontSize = value; }
    }

    //文字樣式
    public FontStyle TextStyle
    {
        get { return m_text.fontStyle; }
        set { m_text.fontStyle = value; }
    }

    //遮罩圖片
    public Sprite MaskImage
    {
        get { return m_maskImage.sprite; }
        set { m_maskImage.sprite = value; }
    }

    public bool EnableMask
    {
        get { return m_maskComponent.enabled; }
        // The getter reads only the Mask, but the setter switches the Mask and its Image together
        // so the two stay in step.
        set { m_maskComponent.enabled = value; m_maskImage.enabled = value; }
    }

    void Awake()
    {
        InitProperty();

    }

    void InitProperty()
    {
        //元件存取
        m_transForm = GetComponent<Transform>();

        m_slider = GetComponent<Slider>();


        // An inspector-assigned object takes priority; otherwise a direct child with this exact
        // name is required, since a failed lookup gives null and .gameObject then throws.
        if (m_foreGround == null)
        {
            m_foreGround = m_transForm.FindChild("Foreground").gameObject;
        }

        m_foreGroundImage = m_foreGround.GetComponent<Image>();


        if (m_backGround == null)
        {
            m_backGround = m_transForm.FindChild("Background").gameObject;
        }


        m_backGroundImage = m_backGround.GetComponent<Image>();

        if (m_textObject == null)
        {
            m_textObject = m_transForm.FindChild("Text").gameObject;
        }

        m_text = m_textObject.GetComponent<Text>();

        if (m_maskImageObject == null)
        {
            m_maskImageObject = m_transForm.FindChild("MaskImage").gameObject;
        }

        m_maskImage = m_maskImageObject.GetComponent<Image>();

        // Read from the same object as the mask image, because EnableMask toggles both of them.
        m_maskComponent = m_maskImageObject.GetComponent<Mask>();
    }
}
