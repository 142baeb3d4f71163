/*
 * Displays a double as a row of sprite digits, with a decimal point and a magnitude mark for large
 * values. SetNumber splits the value into a mantissa and an exponent rounded down to a multiple of
 * three. It sizes the digit row, which only grows. It then writes the mark, digits and point into
 * slots from the last slot backward, either instantly or through each digit's scroll animation.
 * Update ticks every digit each frame so those animations advance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class BlUINumber : MonoBehaviour {
    public enum AlignmentHorizontal
    {
        Left,
        Right,
    }

    public GameObject m_numberPanelUnitPrefab;
    private RectTransform m_rectTransform;

    public AlignmentHorizontal alignmentHorizontal = AlignmentHorizontal.Right;
    /// <summary>
    /// Index 10 is used as the decimal point sprite, mark characters are matched by sprite name,
    /// and the first sprite's width sets the spacing.
    /// </summary>
    public Sprite[] spriteArray;
    public float relativeScaleBetweenSprites = 0.1f;

    private double m_number;
    public double number
    {
        get { return m_number; }
    }

    private double m_numberAmount;
    private int m_numberExponent;
    private int m_dotIndex = -1;

    private int m_maxLength;
    public int maxLength
    {
        get { return m_maxLength; }
        set
        {
            if (m_maxLength != value)
            {
                m_maxLength = value;
                UpdateNumberObject();
            }
        }
    }

    private List<BlUINumberDigit> m_numberUnitList = new List<BlUINumberDigit>();

    private bool m_bHasDot;
    /// <summary>
    /// Becomes 100 when the mantissa has a fractional part, turning two decimals into integer
    /// digits.
    /// </summary>
    private int m_pointUpValue = 1;

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        SetNumber(0, false, 1.0f);
    }

    void Update()
    {
        for (int i = 0, iMax = m_numberUnitList.Count; i < iMax; ++i)
        {
            m_numberUnitList[i].Update();
        }
    }

    public void SetNumber(double value, bool bAnimation, float animationTime = 1f)
    {
        SetNumberValue(value);
        UpdateNumber(bAnimation, animationTime);
    }

    private void SetNumberValue(double value)
    {
        CurrencyHelper.GetTotalCurrencyToExponential(value, out m_numberAmount, out m_numberExponent);
        // Integer division rounds down to a multiple of three: exponent 5 becomes 3, 8 becomes 6.
        m_numberExponent = m_numberExponent / 3 * 3;
        m_dotIndex = m_numberAmount.ToString().IndexOf(".");
        m_bHasDot = m_dotIndex != -1 ? true : false;
        
        if (m_bHasDot)
        {
            m_pointUpValue = 100;
        }
        else
        {
            m_pointUpValue = 1;
        }
        
        // Example: mantissa 1.5 gives 150, plus one slot for the point and one for a mark if the
        // exponent is positive.
        int amount = (int)(m_numberAmount * m_pointUpValue);
        int maxLengthTmp = amount.Length();
        if (m_bHasDot)
        {
            maxLengthTmp++;
        }
        if (m_numberExponent > 0)
        {
            maxLengthTmp += 1; //exp sprite
        }
        // Setting maxLength creates the missing digit objects.
        if (maxLengthTmp > m_maxLength)
        {
            maxLength = maxLengthTmp;
        }

        m_number = value;
    }

    private void UpdateNumber(bool bAnimation, float animationTime = 1f)
    {
        UpdatePosition();

        //disable and stop animation all digit
        for (int i = 0; i < m_numberUnitList.Count; ++i)
        {
            m_numberUnitList[i].SetImageEnable(false);
            if (m_numberUnitList[i].IsPlayAnimation)
            {
                m_numberUnitList[i].StopScrollAnimation();
            }
        }

        // Slots fill from the highest index toward zero.
        int unitIndex = maxLength;

        //exp sprite
        if (m_numberExponent > 0)
        {
            string expMark = BlSingleton<ExpMarkDataTable>.Instance.Get(m_numberExponent).markString;
            for (int i = expMark.Length - 1; i >= 0; --i)
            {
                for (int j = spriteArray.Length - 1; j >= 0; --j)
                {
                    if (spriteArray[j].name == expMark[i].ToString())
                    {
                        m_numberUnitList[unitIndex - 1].SetSprite(j);
                        unitIndex--;
                        break;
                    }
                }
            }
        }

        //number
        int amount = (int)(m_numberAmount * m_pointUpValue);
        int endIndex = unitIndex - ((int)(m_numberAmount * m_pointUpValue)).Length();
        int decimalPoint = 10;
        int decimalNumber = 0;
        if (m_dotIndex != -1)
        {
            // The point goes two slots left of the units digit, giving exactly two decimals.
            // Example: mantissa 1.5, no mark, maxLength 4: amount is 150, slots 3 and 2 get 0 and
            // 5, slot 1 gets the point and slot 0 gets 1.
            m_dotIndex = unitIndex - 2;
        }

        if (m_bHasDot)
        {
            endIndex--;
        }

        for (; unitIndex > endIndex; unitIndex--)
        {
            m_numberUnitList[unitIndex - 1].SetImageEnable(true);
            // m_dotIndex is compared with the 1-based unitIndex, while slots are addressed as
            // unitIndex - 1.
            if (unitIndex != m_dotIndex)
            {
                decimalNumber = amount % decimalPoint;
                if (bAnimation)
                {
                    m_numberUnitList[unitIndex - 1].PlayScrollAnimation(animationTime, decimalNumber);
                }
                else
                {
                    m_numberUnitList[unitIndex - 1].SetNumber(decimalNumber);
                }
                amount /= decimalPoint;
            }
            else
            {
                m_numberUnitList[unitIndex - 1].SetSprite(10);
            }
        }
    }

    private void UpdateNumberObject()
    {
        while (m_numberUnitList.Count < m_maxLength)
        {
            BlUINumberDigit digit = new BlUINumberDigit();
            digit.Initialize(this, m_rectTransform, m_numberPanelUnitPrefab, m_rectTransform.position);
            m_numberUnitList.Add(digit);
        }

        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // Spacing is a quarter of the first sprite's width.
        float interval = spriteArray[0].rect.width / 4;
        float firstPos = 0;

        switch (alignmentHorizontal)
        {
            case AlignmentHorizontal.Left:
                firstPos -= interval * (m_numberUnitList.Count - ((int)number).Length());
                break;
            case AlignmentHorizontal.Right:
                // Right alignment uses a negative step, so laying out from the last slot moves
                // each earlier slot further left of zero.
                interval *= -0.4f;
                break;
        }

        for(int index = m_numberUnitList.Count - 1; index >= 0; --index)
        {
            m_numberUnitList[index].SetLocalPos(Vector3.zero.MoveX(firstPos));
            firstPos += interval;
        }
    }
}
