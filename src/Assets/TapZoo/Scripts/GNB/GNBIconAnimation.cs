/*
 * Slides a RectTransform from a start to an end local position over a set time with an ease-out
 * sine. Update moves it each frame and snaps it to the end when the time runs out.
 */
using UnityEngine;

public class GNBIconAnimation : MonoBehaviour
{
    RectTransform m_rectTransform;
    public RectTransform rectTransform { get { return m_rectTransform; } }
    
    Vector3 m_distance;
    
    Vector3 m_startPos;
    Vector3 m_endPos;

    float m_animationTime;
    float m_timer;

    bool m_bPlayAnimation;

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (m_bPlayAnimation == false) { return; }

        m_timer += Time.deltaTime;
        if (m_timer <= m_animationTime)
        {
            MovePosition();
        }
        else
        {
            EndAnimation();
        }
    }

    public Vector3 Position { get { return m_rectTransform.localPosition; } set { m_rectTransform.localPosition = value; } }
    public float AnimationRate { get { return m_timer / m_animationTime; } }
    
    public void PlayMoveAnimation(float time, Vector3 startPos, Vector3 endPos)
    {
        // Mid-animation, the new slide starts from the current position and the startPos argument
        // is ignored, so there is no jump.
        if (!m_bPlayAnimation)
        {
            m_rectTransform.localPosition = startPos;
        }

        m_startPos = m_rectTransform.localPosition;
        m_endPos = endPos;
        m_distance = m_endPos - m_rectTransform.localPosition;

        m_animationTime = time;
        m_timer = 0;

        m_bPlayAnimation = true;
    }

    void EndAnimation()
    {
        m_bPlayAnimation = false;
        m_rectTransform.localPosition = m_endPos;
    }

    void MovePosition()
    {
        // Ease-out: at half the time sin(45°) ≈ 0.707, so the icon has covered about 71% of the
        // distance.
        float sinValue = Mathf.Sin(AnimationRate * 90 * Mathf.Deg2Rad);
        m_rectTransform.localPosition = m_startPos + m_distance * sinValue;
    }
}
