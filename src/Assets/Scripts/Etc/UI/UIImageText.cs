/*
 * Binds the first Image and first Text found on this object or its children in Awake. Both
 * properties return null until Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

// 이미지 + 텍스트 스크립트
public class UIImageText : MonoBehaviour
{
    Image image = null;
    Text text = null;

    public Image UIImage
    {
        get
        {
            return image;
        }
    }

    public Text UIText
    {
        get
        {
            return text;
        }
    }

    // Use this for initialization
    void Awake()
    {
        image = GetComponentInChildren<Image>();
        text = GetComponentInChildren<Text>();
    }
}
