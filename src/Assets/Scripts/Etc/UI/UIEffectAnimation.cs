/*
 * Base class for one-shot UI effects timed per frame. StartAnimation sets a duration and arms the
 * timer, and Update passes each frame to the subclass's OnUpdateAnimation. Once the duration
 * elapses, or StopAnimation is called, OnEndAnimation runs and the GameObject is deactivated.
 * Subclasses measure progress by comparing m_animationTimer with m_animationLatency.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIEffectAnimation : MonoBehaviour {

    protected RectTransform m_rectTransform     = null;
    protected float         m_animationTimer    = 0.0f;
    protected float         m_animationLatency  = 1.0f;

    protected Image         m_effectImage       = null;

    protected bool          m_bAnimation        = false;



	void Awake () {
        m_rectTransform = GetComponent<RectTransform>();
        m_effectImage   = GetComponent<Image>();

        OnAwake();
	}

	/// <summary>
	/// Unity only runs Update while the GameObject is active, so callers must activate it around
	/// StartAnimation for the effect to play.
	/// </summary>
	void Update () {
        if( m_bAnimation == false )
        {
            return;
        }

        m_animationTimer += Time.deltaTime;
        if( m_animationTimer < m_animationLatency )
        {
            OnUpdateAnimation();
        }
        else
        {
            m_bAnimation = false;
            m_animationTimer = 0.0f;

            OnEndAnimation();
            gameObject.SetActive( false );
        }
	}



    public void StartAnimation( float animationTime )
    {
        m_animationLatency  = animationTime;
        m_animationTimer    = 0.0f;

        m_bAnimation        = true;

        OnStartAnimation();
    }

    public void StopAnimation()
    {
        m_bAnimation        = false;
        m_animationTimer    = 0.0f;

        OnEndAnimation();
        gameObject.SetActive( false );
    }

    protected virtual void OnAwake() { }
    protected virtual void OnStartAnimation() { }
    protected virtual void OnEndAnimation() { }

    protected abstract void OnUpdateAnimation();
}
