/*
 * Slides the image from a subclass-supplied start position to an end position while its alpha
 * flashes. OnStartAnimation snaps the image to the start and caches the offset that each frame
 * scales.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIGlowMoveEffectOnce : UIEffectAnimation
{
    Vector3     m_moveDistance  = Vector3.zero;

    protected override void OnUpdateAnimation()
    {
        float halfTimeRate	= m_animationTimer / m_animationLatency;

        Color changeAlpha	= m_effectImage.color;
        // Alpha reaches 1 at a third of the run and 0 again at two thirds.
        changeAlpha.a       = Mathf.Sin( Mathf.PI * halfTimeRate * 1.5f );
        m_effectImage.color = changeAlpha;


        // Eases out: sin(π/2·rate) is about 0.71 at half time and 1 at the end.
        m_rectTransform.localPosition   = StartPosition() + m_moveDistance * Mathf.Sin( Mathf.PI * 0.5f * halfTimeRate );
    }

    protected override void OnStartAnimation()
    {
        m_rectTransform.localPosition = StartPosition();
        m_moveDistance = EndPosition() - StartPosition();
    }

    protected override void OnEndAnimation()
    {
        gameObject.SetActive( false );
    }

    protected abstract Vector3 StartPosition();
    protected abstract Vector3 EndPosition();
}
