/*
 * Shows a message, then fades its images and texts out and deactivates it. Setting StartAnimation
 * to true resets the timers and opacity, and Update counts the wait, then runs AlphaAnimation each
 * frame until the fade time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

//
// UIInfoMessage
// - 정보 메세지 알람에 대한 스크립트
//
public class UIInfoMessage : MonoBehaviour {
    
    protected Image         m_image         = null;
    protected Image[]       m_subImages     = null;
    protected Text[]        m_subText       = null;

    protected bool          m_bAnimation    = false;

    float m_waitingTimeValue        = 1.0f;
    float m_waitingTimer            = 1.0f;
    float m_alphaAnimationTimeValue = 2.0f;
    float m_alphaAnimationTimer     = 2.0f;

    public bool StartAnimation
    {
        get
        {
            return m_bAnimation;
        }
        set
        {
            // Initalize clears m_bAnimation, so the assignment below must come after it for the
            // flag to end up true.
            if( value == true )
            {
                Initalize();
            }
            m_bAnimation = value;
        }
    }

	void Awake()
    {
        m_image = GetComponent<Image>();
        m_subImages = GetComponentsInChildren<Image>();
        m_subText = GetComponentsInChildren<Text>();

        OnAwake();
	}

    void Update()
    {
        if( m_bAnimation == false )
        {
            return;
        }

        // Initalize starts this timer at the threshold, so the first frame's delta already passes
        // it and fading begins right away.
        m_waitingTimer += Time.deltaTime;

        if( m_waitingTimer > m_waitingTimeValue )
        {
            AlphaAnimation();
        }
    }

    void Initalize()
    {
        m_waitingTimer  = m_waitingTimeValue;
        m_alphaAnimationTimer = m_alphaAnimationTimeValue;
        m_bAnimation    = false;
        SetAlphaAllComponent( 1.0f );
    }

    void AlphaAnimation()
    {
        m_alphaAnimationTimer -= Time.deltaTime;
        if( m_alphaAnimationTimer > 0.0f )
        {
            float alphaValue = m_alphaAnimationTimer / m_alphaAnimationTimeValue;
            // The remaining fraction is mapped through sin(r·90°); with 1s of 2s left, r is 0.5
            // and alpha is about 0.71.
            alphaValue = Mathf.Sin( alphaValue * 90.0f * Mathf.Deg2Rad );

            SetAlphaAllComponent( alphaValue );
        }
        else
        {
            // The flag stays set, so StartAnimation must be set to true again after reactivation
            // to restart the timers.
            gameObject.SetActive( false );
        }
    }

    void SetAlphaAllComponent( float alphaValue )
    {
        Color changeColor   = m_image.color;
        changeColor.a       = alphaValue;

        // GetComponentsInChildren includes this object's own Image, so the root image fades here
        // too.
        for( int i = 0; i < m_subImages.Length; ++i )
        {
            changeColor = m_subImages[i].color;
            changeColor.a = alphaValue;
            m_subImages[i].color = changeColor;
        }

        for( int i = 0; i < m_subText.Length; ++i )
        {
            changeColor = m_subText[i].color;
            changeColor.a = alphaValue;
            m_subText[i].color = changeColor;
        }
    }

    protected virtual void OnAwake() { }
}
