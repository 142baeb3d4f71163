/*
 * Drives one rolling digit of a UI number: Initialize clones a prefab twice into a main and a sub
 * image under a parent RectTransform, and SetNumber or SetSprite show a digit sprite taken from
 * PanelNumber.spriteArray. PlayScrollAnimation sets up a roll toward a target digit, and the
 * owner's per-frame Update then moves both images upward, recycling whichever rises one slot above
 * the base position into the slot below with the next digit. Once animationTime has elapsed,
 * FinishScrollAnimation snaps to the target, while StopScrollAnimation ends a roll early on the
 * digit nearest the base. Initialize must run before the other methods, as most of them index the
 * arrays it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlUINumberDigit {
    /// <summary>
    /// Indices into the paired arrays: slot 0 is the digit shown at rest, slot 1 the one that rolls
    /// in behind it during an animation.
    /// </summary>
    private int Main = 0;
    private int Sub = 1;

    public BlUINumber PanelNumber;
    private GameObject[] m_gameObject;
    public GameObject MainObject { get { return m_gameObject[Main]; } }
    public GameObject SubObject { get { return m_gameObject[Sub]; } }

    private RectTransform[] m_rectTransform;
    public RectTransform MainRectTransform { get { return m_rectTransform[Main]; } }
    public RectTransform SubRectTransform { get { return m_rectTransform[Sub]; } }

    private Image[] m_image;
    public Image MainImage { get { return m_image[Main]; } }
    public Image SubImage { get { return m_image[Sub]; } }

    private int m_number = -1;
    public int Number { get { return m_number; } }

    private bool m_bPlayAnimation;
    public bool IsPlayAnimation { get { return m_bPlayAnimation; } }

    private float m_animationTime;
    private float m_currentTime;
    private float m_totalDistance;
    private float m_currentDistance;
    private float m_betweenHeight;
    private Vector3 m_basicPosition;
    /// <summary>
    /// Stays -1 until SetNumber or PlayScrollAnimation assigns it.
    /// </summary>
    public int m_targetNumber = -1;
    /// <summary>
    /// Digit most recently loaded onto a recycled image; it advances mod 10 on each wrap and is
    /// copied into m_number.
    /// </summary>
    private int m_lastNumber;

    public void Update()
    {
        UpdateScrollAnimation();
    }

    public void Initialize(BlUINumber panelNumber, RectTransform parentTransform, GameObject prefab, Vector3 pos)
    {
        if (m_gameObject == null)
        {
            m_gameObject = new GameObject[2];
        }
        if (m_rectTransform == null)
        {
            m_rectTransform = new RectTransform[2];
        }
        if (m_image == null)
        {
            m_image = new Image[2];
        }

        PanelNumber = panelNumber;
        for (int i = 0; i < m_gameObject.Length; ++i)
        {
            // Both clones start at pos with their images hidden until SetNumber, SetSprite or
            // SetImageEnable shows them.
            m_gameObject[i] = (GameObject)GameObject.Instantiate(prefab, pos, Quaternion.identity);
            m_rectTransform[i] = m_gameObject[i].GetComponent<RectTransform>();
            m_rectTransform[i].SetParent(parentTransform);
            m_rectTransform[i].localScale = Vector3.one;
            m_image[i] = m_gameObject[i].GetComponentInChildren<Image>();
            m_image[i].enabled = false;
			
            if (i == 1)
            {
                // Static counter shared by every instance, so each sub clone gets a distinct name.
                m_gameObject[i].name += "Sub" + m_index++;
            }
        }
        m_basicPosition = pos;
    }

    public void SetImageEnable(bool value)
    {
        m_image[Main].enabled = value;
        
        // Disabling hides both images, but enabling shows only main; only PlayScrollAnimation
        // turns the sub image on.
        if (!value)
        {
            m_image[Sub].enabled = value;
        }
    }

    public void SetNumber(int number)
    {
        m_image[Main].enabled = true;
        // The sprite is picked before the value is reduced, so number must be a valid index into
        // spriteArray, while the stored value is mod 10: SetNumber(13) uses spriteArray[13] and
        // stores 3.
        m_image[Main].sprite = PanelNumber.spriteArray[number];
        if (number >= 10)
        {
            number %= 10;
        }
        m_number = number;
        // Target is reset too, so a later PlayScrollAnimation to this same digit returns at once.
        m_targetNumber = number;
    }

    public int GetNumber()
    {
        return m_number;
    }

    public void SetSprite(int number)
    {
        m_image[Main].enabled = true;
        m_image[Main].sprite = PanelNumber.spriteArray[number];
    }

    public void SetLocalPos(Vector3 pos)
    {
        m_rectTransform[Main].localPosition = pos;
        m_rectTransform[Sub].localPosition = pos;
        m_basicPosition = pos;
    }

    public void PlayScrollAnimation(float animationTime, int number)
    {
        if (m_bPlayAnimation == false)
        {
            // Requests for the digit already shown or already targeted are ignored, as is any call
            // made while a roll is running.
            if (number == m_number || m_targetNumber == number)
            {
                return;
            }

            m_animationTime = animationTime;
            m_targetNumber = number;
            m_currentTime = 0f;
            // The rect width serves as the step between the digit slots.
            m_betweenHeight = m_rectTransform[Main].rect.width;
            m_rectTransform[Main].localPosition = m_basicPosition;
            // The sub image goes to MoveY(-m_betweenHeight), the same slot that
            // UpdateScrollAnimation wraps images back into.
            m_rectTransform[Sub].localPosition = m_basicPosition.MoveY(-m_betweenHeight);
            int subNumber = m_number + 1;
            if (subNumber >= 10)
            {
                subNumber = 0;
            }
            m_image[Sub].enabled = true;
            m_image[Sub].sprite = PanelNumber.spriteArray[subNumber];

            if (m_targetNumber >= 10)
            {
                m_targetNumber %= 10;
            }

            // Counts forward steps, wrapping through 9 to 0: from 7 to 2 gives -5 + 10 = 5, so
            // m_totalDistance is 5 * m_betweenHeight while the sub image already shows 8.
            int numberBetween = m_targetNumber - m_number;
            if (numberBetween < 0)
            {
                numberBetween += 10;
            }

            m_totalDistance = (float)numberBetween * m_betweenHeight;
            // Starts at the digit the sub image already shows, so the first wrap loads the digit
            // after it.
            m_lastNumber = m_number + 1;
            if (m_lastNumber >= 10)
            {
                m_lastNumber = 0;
            }
            m_bPlayAnimation = true;
        }
    }

    public void StopScrollAnimation()
    {
        float distanceMain = Mathf.Abs(m_rectTransform[Main].localPosition.y - m_basicPosition.y);
        float distanceSub = Mathf.Abs(m_rectTransform[Sub].localPosition.y - m_basicPosition.y);
        // Keeps whichever image sits nearer the base and passes its sprite name through ToInt32 to
        // get the digit it shows.
        int number = distanceMain < distanceSub ? m_image[Main].sprite.name.ToInt32() : m_image[Sub].sprite.name.ToInt32();
        SetNumber(number);
        m_bPlayAnimation = false;
    }

    private void FinishScrollAnimation()
    {
        m_image[Sub].enabled = false;
        SetNumber(m_targetNumber);
        m_rectTransform[Main].localPosition = m_basicPosition;
        m_currentTime = 0f;
        m_bPlayAnimation = false;
    }

    private static int m_index = 0;

    private void UpdateScrollAnimation()
    {
        if (m_bPlayAnimation == false)
        {
            return;
        }

        m_currentTime += Time.deltaTime;
        if (m_currentTime < m_animationTime)
        {
            // Each frame moves m_totalDistance per second of deltaTime; m_animationTime only
            // decides when the roll is cut off.
            float currentDistance = m_totalDistance * Time.deltaTime;
            for (int i = 0; i < m_gameObject.Length; ++i)
            {
                Vector3 localPos = m_rectTransform[i].localPosition;
                localPos.y += currentDistance;
                // An image that has risen a full slot above the base drops to the slot below and
                // loads the next digit, and m_number follows the last digit loaded.
                if (localPos.y - m_basicPosition.y >= m_betweenHeight)
                {
                    localPos.y = m_basicPosition.y - m_betweenHeight;
                    m_lastNumber++;
                    if (m_lastNumber >= 10)
                    {
                        m_lastNumber = 0;
                    }
                    m_number = m_lastNumber;
                    m_image[i].sprite = PanelNumber.spriteArray[m_lastNumber];
                }
                m_rectTransform[i].localPosition = localPos;
            }
        }
        else
        {
            // Snaps to the target no matter how far the images have rolled, leaving main at the
            // base and sub hidden.
            FinishScrollAnimation();
        }
    }
}
