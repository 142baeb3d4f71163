/*
 * Opens and closes a masked drop-down of child icons. A toggle flips the open state, moves the
 * mask and starts a slide on the first icon, and Update calls eventCallback when the timed
 * animation ends. Initialize sizes the mask from the icon count and must run before any animation
 * plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNBExtraIcon : MonoBehaviour
{
    public enum AnimationType
    {
        StartOpenAnimation = 0,
        EndOpenAnimation, 
        StartCloseAnimation, 
        EndCloseAnimation,
    }

    public delegate void AnimationCallback(GNBExtraIcon sender, AnimationType eventType);

    Mask m_maskObject;
    GNBIconAnimation[] m_iconList;

    Vector2 m_maskSize { get { return m_maskObject.rectTransform.sizeDelta; } }
    Vector3 m_iconGap;

    Vector3 m_maskUpPosition = new Vector3(257.5f, 0, 0);
    Vector3 m_maskDownPosition = new Vector3(257.5f, -51, 0);
    Vector3 m_iconDownPosition; 

    bool m_bPlayAnimation = false;
    public bool IsOpened { get { return m_bOpenAnimation; } }
    bool m_bOpenAnimation = false;

    float m_animationTimeLength = 0.2f;
    float m_animationLatency;
    float m_animationTimer;

    public AnimationCallback eventCallback;

    void Awake()
    {
        m_iconList = GetComponentsInChildren<GNBIconAnimation>();
        m_maskObject = GetComponentInChildren<Mask>();
    }
    
    /// <summary>
    /// Example: four icons 60 high and no height difference give a mask height of 3 × 60 + 9 = 189,
    /// an up position y of -51 + 60 + 189 = 198, and an icon down position of (0, -189).
    /// </summary>
    public void Initialize(float resizedHeightDiffrence)
    {
        if (m_iconList.Length > 0)
        {
            m_iconGap = new Vector3(0, m_iconList[0].rectTransform.sizeDelta.y);
            
            Vector2 listSize = new Vector2();
            listSize.x = m_iconList[0].rectTransform.sizeDelta.x;
            listSize.y = (m_iconList.Length - 1) * m_iconGap.y + 9;

            m_maskObject.rectTransform.sizeDelta = listSize;
            m_maskUpPosition.y = m_maskDownPosition.y + m_iconGap.y + listSize.y + resizedHeightDiffrence / 2;

            listSize.x = 0;
            listSize.y = -listSize.y;
            m_iconDownPosition = listSize;
        }
    }

    void Update()
    {
        if (m_bPlayAnimation)
        {
            m_animationTimer += Time.deltaTime;
            // The timer starts at the latency, not zero, so the end comes after the length minus
            // the latency; with four icons that is 0.2 − 0.2/3 ≈ 0.133 s.
            if (m_animationTimer > m_animationTimeLength)
            {
                if (m_bOpenAnimation)
                {
                    // eventCallback is invoked without a null check, so it must be set before any
                    // toggle.
                    eventCallback(this, AnimationType.EndOpenAnimation);

                    m_bPlayAnimation = false;
                }
                else if (!m_bOpenAnimation)
                {
                    m_bPlayAnimation = false;
                    // The mask returns to its down position only after the close slide ends.
                    m_maskObject.rectTransform.localPosition = m_maskDownPosition;
                    eventCallback(this, AnimationType.EndCloseAnimation);
                }
            }
        }
    }

    public void OnExtraIconClick()
    {
        OnExtraIconClick(!m_bOpenAnimation);
    }
    
    public void OnExtraIconClick(bool bOpen)
    {
        // Repeating the current state is ignored, so the animation is not restarted.
        if (m_bOpenAnimation == bOpen)
        {
            return;
        }

        m_bOpenAnimation = bOpen;
        PlayButtonAnimation();
    }

    void PlayButtonAnimation()
    {
        m_bPlayAnimation = true;

        m_animationLatency = m_animationTimeLength / (m_iconList.Length - 1);
        m_animationTimer = m_animationLatency;

        if (m_bOpenAnimation)
        {
            // The mask jumps to the up position before the icon slides from the down position to y
            // = -9.
            m_maskObject.rectTransform.localPosition = m_maskUpPosition;

            Vector3 startPosition = Vector3.zero;
            startPosition.y = -9;
            m_iconList[0].PlayMoveAnimation(m_animationTimeLength, m_iconDownPosition, startPosition);

            eventCallback(this, AnimationType.StartOpenAnimation);
        }
        else
        {
            // Closing slides from the icon's current position, so a close during an open continues
            // from where the icon is.
            m_iconList[0].PlayMoveAnimation(m_animationTimeLength, m_iconList[0].Position, m_iconDownPosition);

            eventCallback(this, AnimationType.StartCloseAnimation);
        }
    }
}
