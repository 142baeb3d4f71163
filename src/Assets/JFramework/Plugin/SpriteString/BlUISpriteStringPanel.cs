/*
 * Renders a string as a row of sprites. Each character is looked up in a character table, and the
 * matching sprite is shown either as a UI Image, when parentIsCanvas is set, or as a
 * SpriteRenderer. Setting data grows a pool of child GameObjects to the string's length,
 * deactivates pooled units past the end, assigns sprites and color, and then lays the units out
 * horizontally using alignmentHorizontal and intervalBetweenSprites. The pool only grows until
 * Reset destroys it. ApplyColor re-runs the same pass, and Show and Hide switch unit activity
 * while recording the state in hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BlUISpriteStringPanel : MonoBehaviour
{
    public enum AlignmentHorizontal
    {
        Left,
        Center,
        Right,
    };

    private Transform _transform;

    /// <summary>
    /// This is read when each unit is created and decides whether it gets an Image or a
    /// SpriteRenderer. Changing it later leaves existing units with the other component, so Reset
    /// must run before new data for every unit to follow the new mode.
    /// </summary>
    public bool parentIsCanvas;
    public string spriteSortingLayer;
    public int spriteSortingOrder;

    public AlignmentHorizontal alignmentHorizontal;
    public Color color = BlColorHelper.Create(1, 1, 1, 1);

    /// <summary>
    /// Only x is used. In canvas mode it is a fraction of each sprite's own width; in sprite mode
    /// it is an absolute gap in local units.
    /// </summary>
    public Vector2 intervalBetweenSprites;

    public Transform panelTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            return _transform;
        }
    }

    //sprite資料
    public char[] spriteCharDataArray;
    public Sprite[] spriteArray;

    private List<GameObject> dataUnitList = new List<GameObject>();

    private string _data;
    public string data
    {
        set
        {
            maxLength = value.Length; //設定最大長度,防止data參數暫時變小造成索引超出範圍
            _data = value;
            UpdateData();
        }
        get
        {
            return _data;
        }
    }

    public bool hidden = false;

    /// <summary>
    /// Length of the latest data string; UpdateData creates units until the pool reaches it.
    /// </summary>
    private int maxLength = 0;

    public void Reset()
    {
        _data = null;

        maxLength = 0;

        for (int i = dataUnitList.Count, j = 0; j < i; j++)
        {
            // Each unit is detached before Destroy because Unity destroys objects only at the end
            // of the frame. Until then they would still count as children of the panel.
            dataUnitList[j].transform.SetParent(null);
            GameObject.Destroy(dataUnitList[j]);
        }

        dataUnitList.Clear();
    }

    private Sprite GetSprite(char data)
    {
        // Linear search. When a character appears twice, the first entry wins, and a character
        // with no entry yields null.
        for (int i = 0; i < spriteCharDataArray.Length; i++)
        {
            if (spriteCharDataArray[i] == data)
            {
                return spriteArray[i];
            }
        }

        return null;
    }

    //更新
    private void UpdateData()
    {
        // Pool growth example: data "123" creates three units. A later "7" creates none, and the
        // loop below deactivates units 1 and 2. Then "12345" adds two more.
        while (dataUnitList.Count < maxLength)
        {
            GameObject dataUnit = new GameObject();

            //添加Image組建，改變圖片、尺寸或是位置
            if (parentIsCanvas)
            {
                dataUnit.AddComponent<Image>();
                // A left-middle pivot makes each Image's localPosition its left edge, which the
                // canvas branch of UpdatePosition relies on.
                dataUnit.GetComponent<RectTransform>().pivot = BlVector2Helper.Create(0, 0.5f);
            }
            else
            {
                SpriteRenderer uiSpriteInfo = dataUnit.AddComponent<SpriteRenderer>();
                uiSpriteInfo.sortingLayerName = spriteSortingLayer;
                uiSpriteInfo.sortingOrder = spriteSortingOrder;
            }

            dataUnitList.Add(dataUnit);

            dataUnit.transform.SetParent(transform);
        }

        for (int i = 0; i < dataUnitList.Count; i++)
        {
            if (i < _data.Length)
            {
                if (dataUnitList[i].gameObject.activeInHierarchy == false)
                {
                    dataUnitList[i].gameObject.SetActive(true);
                }
            }

            //根Panel縮放為物件縮放,sprite UI尺寸皆會同步縮放
            dataUnitList[i].transform.localScale = BlVector3Helper.Create(1.0f, 1.0f, 1.0f);
            //根panel位置為世界座標原點
            dataUnitList[i].transform.position = Vector2.zero;

            //sprite位置先設定為根Panel位置(即物件本身)
            dataUnitList[i].transform.localPosition = Vector2.zero;

            if (i >= _data.Length)
            {
                if (dataUnitList[i].gameObject.activeInHierarchy == true)
                {
                    dataUnitList[i].gameObject.SetActive(false);
                }
            }

        }

        if (_data == null)
        {
            return;
        }

        for (int i = 0; i < _data.Length; i++)
        {
            if (parentIsCanvas)
            {
                Image panelListImage = dataUnitList[i].GetComponent<Image>();

                panelListImage.sprite = GetSprite(_data[i]);

                // Canvas units are resized to the sprite's pixel size, while SpriteRenderer units
                // take their size from the sprite itself.
                panelListImage.rectTransform.sizeDelta = panelListImage.sprite.SizePixel();

                panelListImage.color = color;
            }
            else
            {
                SpriteRenderer panelListImage = dataUnitList[i].GetComponent<SpriteRenderer>();

                panelListImage.sprite = GetSprite(_data[i]);

                panelListImage.color = color;
            }


        }

        UpdatePosition();
    }

    /// <summary>
    /// Reads the first pooled unit's sprite, so the height follows the first character and at least
    /// one unit must exist.
    /// </summary>
    public float Height()
    {
        Sprite sprite;

        Transform trans;

        if (parentIsCanvas)
        {
            sprite = dataUnitList[0].GetComponent<Image>().sprite;
            trans = dataUnitList[0].GetComponent<Image>().transform;
        }
        else
        {
            sprite = dataUnitList[0].GetComponent<SpriteRenderer>().sprite;
            trans = dataUnitList[0].GetComponent<SpriteRenderer>().transform;
        }

        return sprite.Size(trans).y;
    }

    /// <summary>
    /// Sums sprite widths plus one gap for each pair of adjacent characters. The canvas branch
    /// walks every pooled unit, while the sprite branch stops at the data length.
    /// </summary>
    private float PanelWidth()
    {
        float spriteTotalWidth = 0;

        if (parentIsCanvas)
        {
            for (int i = dataUnitList.Count, j = 0; j < i; j++)
            {
                spriteTotalWidth += dataUnitList[j].GetComponent<Image>().sprite.SizeWidthPixel();
            }
        }
        else
        {
            int length = _data.Length;
            for (int j = 0; j < dataUnitList.Count; j++)
            {
                if (j >= length)
                {
                    break;
                }
                spriteTotalWidth += dataUnitList[j].GetComponent<SpriteRenderer>().sprite.SizeWidth();
            }
        }

        spriteTotalWidth += (_data.Length - 1) * intervalBetweenSprites.x;

        return spriteTotalWidth;
    }

    private void UpdatePosition()
    {
        float x;

        float lastSpritewidth = 0;
        float defaultSpacingX = 0;

        float spriteTotalWidth = 0;


        if (_data == null)
        {
            return;
        }

        //計算總寬度
        int length = _data.Length;
        // The total covers the first data.Length units and includes a gap after the last sprite,
        // so Center and Right alignment also shift by that trailing gap.
        for (int i = 0; i < dataUnitList.Count; i++)
        {
            if (i >= length)
            {
                break;
            }
            GameObject dataUnit = dataUnitList[i];

            float spriteWidth;
            float spacingX;

            if (parentIsCanvas)
            {
                spriteWidth = dataUnit.GetComponent<Image>().sprite.SizeWidthPixel();//取得sprite寬度
                spacingX = intervalBetweenSprites.x * spriteWidth;//計算間隔寬度
            }
            else
            {
                spriteWidth = dataUnit.GetComponent<SpriteRenderer>().sprite.SizeWidth();//取得sprite寬度
                spacingX = intervalBetweenSprites.x;//計算間隔寬度
            }

            defaultSpacingX += spriteWidth;

            defaultSpacingX += spacingX;

            spriteTotalWidth += spriteWidth;//計算所有圖片寬度

            spriteTotalWidth += spacingX;

        }

        // Canvas example: widths 10 and 20 with interval x 0.1 give gaps of 1 and 2 and a total of
        // 33. Center starts x at -16.5, which puts the first left edge at -16.5 and the second at
        // -5.5.
        switch (alignmentHorizontal)
        {
            case AlignmentHorizontal.Left:
                x = 0;
                break;
            case AlignmentHorizontal.Center:
                x = -spriteTotalWidth / 2;
                break;
            case AlignmentHorizontal.Right:
                x = -spriteTotalWidth;
                break;
            default:
                x = 0;
                break;
        }

        //計算移動位置
        for (int i = dataUnitList.Count, j = 0; j < i; j++)
        {
            GameObject dataUnit = dataUnitList[j];

            if (parentIsCanvas)
            {
                dataUnit.transform.localPosition = BlVector2Helper.Create(x, dataUnit.transform.localPosition.y);//位置＝偏移位置

                float spriteWidth = dataUnit.GetComponent<Image>().sprite.SizeWidthPixel();//取得sprite寬度
                float spacingX = intervalBetweenSprites.x * spriteWidth;//計算間隔寬度

                x += spriteWidth + spacingX;//累加尺寸及間隔寬度求下一位置
            }
            else
            {
                float spriteWidth = dataUnit.GetComponent<SpriteRenderer>().sprite.SizeWidth();//讀取sprite寬度

                // Sprite units are placed by their centers: each step adds half the previous width
                // and half this width. Widths 2 then 4 with interval x 0.5 and Left alignment put
                // the centers at 1 and 4.5, leaving a 0.5 gap between edges 2 and 2.5.
                dataUnit.transform.localPosition = BlVector2Helper.Create(x + (lastSpritewidth / 2) + (spriteWidth / 2), dataUnit.transform.localPosition.y);//位置＝偏移位置

                float spacingX = intervalBetweenSprites.x;//計算間隔寬度

                x += (lastSpritewidth / 2) + (spriteWidth / 2) + spacingX;//累加尺寸及間隔寬度求下一位置

                lastSpritewidth = spriteWidth;
            }
        }
    }

    public void ApplyColor(Color newColor)
    {
        color = newColor;

        // Setting the field alone changes nothing on screen. UpdateData applies the color to every
        // character's unit and also re-runs the layout.
        UpdateData();
    }

    //是否隱藏
    public void Show()
    {
        for (int i = dataUnitList.Count, j = 0; j < i; j++)
        {
            // Only units that hold a character are reactivated, so units left over from a longer
            // earlier string stay inactive.
            dataUnitList[j].SetActive(j < _data.Length);
        }
        hidden = false;
    }

    public void Hide()
    {
        for (int i = dataUnitList.Count, j = 0; j < i; j++)
        {
            dataUnitList[j].SetActive(false);
        }
        // UpdateData does not read hidden; it activates units for every character the next time
        // data is set.
        hidden = true;
    }
}
