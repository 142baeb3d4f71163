/*
 * A sprite-animated notification tag that fades in when shown and fades out when dismissed. It
 * deactivates itself when the fade-out ends, which lets the pool hand it out again.
 */
using UnityEngine;

public class UINotificationTag : UISpriteAnimator 
{
    private bool    m_disappearAnimation = false;
    private bool    m_bAttached = false;

    protected override void OnAwake()
    {
        m_callback = AnimEventCallback;
    }

    void OnEnable()
    {
        if (m_bAttached)
            SetAlphaColor(1.0f);
    }

    void OnDisable()
    {
        // m_bAttached is false after PlayDisappearAnimation, so a dismissed tag is transparent
        // when re-enabled until PlayAnimation runs again.
        if(!m_bAttached)
            SetAlphaColor(0.0f);
    }

    public void SetAlphaColor(float value)
    {
        Color color = m_image.color;
        color.a = value;
        m_image.color = color;
    }

    public void PlayAnimation()
    {
        m_disappearAnimation = false;

        PlayImageAlphaAnimation(2, 0, 1, 0, 450.0f);

        m_bAttached = true;
    }

    public void PlayDisappearAnimation()
    {
        m_disappearAnimation = true;

        // Stops a show animation that is still running, so only the fade-out plays.
        StopAllCoroutines();
        PlayImageAlphaAnimation(1.0f, 1.0f, 0.0f);

        m_bAttached = false;
    }

    public void AnimEventCallback(UISpriteAnimator layer, UISpriteAnimator.EventAnimation eventAnimation)
    {
        switch(eventAnimation)
        {
            case EventAnimation.AnimationEnd:
            {
                if(m_disappearAnimation)
                {
                    layer.gameObject.SetActive(false);
                }
            }
            break;
        }
    }
}
