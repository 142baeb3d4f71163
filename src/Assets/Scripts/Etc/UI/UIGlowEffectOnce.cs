/*
 * Pulses the image alpha once along a half sine wave, then leaves the image transparent when the
 * effect ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlowEffectOnce : UIEffectAnimation
{
    protected override void OnUpdateAnimation()
    {
        // For example, 0.5s into a 2s run gives a rate of 0.25 and an alpha of sin(π/4), about
        // 0.71. Alpha peaks at 1 halfway through.
        float halfTimeRate	= m_animationTimer / m_animationLatency;
        Color changeAlpha	= m_effectImage.color;

        // 0 ~ 1초 동안만 그려준다.
        changeAlpha.a = Mathf.Sin( Mathf.PI * halfTimeRate );

        m_effectImage.color = changeAlpha;
    }

    protected override void OnEndAnimation()
    {
        Color changeAlpha = m_effectImage.color;
        changeAlpha.a = 0.0f;
        m_effectImage.color = changeAlpha;
    }
}
