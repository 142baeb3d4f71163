/*
 * Drives a tag image: toggles it, swaps its sprite and runs one endless ping-pong animation,
 * either scale or alpha, as a coroutine. Changing or disabling the animation stops the coroutine
 * and resets scale and color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GNBTagController : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_rectTransform;

    [SerializeField]
    private Image m_tagImage;

    private GNBTagAnimationType m_animationType;
    public GNBTagAnimationType animationType { get {  return m_animationType; } }

    private Coroutine m_currentAnimationCoroutine;
    private bool m_enableAnimation = true;
    public bool enableAnimation { get {  return m_enableAnimation; }
        set {  m_enableAnimation = value;  }
    }

    public void SetEnable(bool enable)
    {
        if (m_tagImage != null)
            m_tagImage.enabled = enable;
        
        // Disabling stops the animation but keeps animationType, so SetAnimation with the same
        // type will not restart it until another type is set.
        if(!enable)
            DisableCoroutine();
    }

    public void SetImage(Sprite sprite)
    {
        if (m_tagImage != null)
            m_tagImage.sprite = sprite;
    }

    public void SetAnimation(GNBTagAnimationType type)
    {
        // A repeated type returns early; the default type is None, so a first SetAnimation(None)
        // does nothing.
        if(m_animationType == type)
        {
            return;
        }

        m_animationType = type;
        
        DisableCoroutine();
        switch (type)
        {
            case GNBTagAnimationType.None:
                break;
            case GNBTagAnimationType.Scale:
                // Scale eases x and y between 1 and 1.1, one second per leg.
                m_currentAnimationCoroutine = StartCoroutine(ImageAnimation(1, 1, 1.1f,
                    (float data) => {
                        Vector3 temp = m_rectTransform.localScale;
                        temp.x = data;
                        temp.y = data;
                        m_rectTransform.localScale = temp;
                    }));
                break;
            case GNBTagAnimationType.AlphaColor:
                // Alpha eases between 0.5 and 1, one second per leg.
                m_currentAnimationCoroutine = StartCoroutine(ImageAnimation(1, 0.5f, 1,
                    (float data) => {
                        var color = m_tagImage.color;
                        color.a = data;
                        m_tagImage.color = color;
                    }));
                break;
        }
    }

    public delegate void UpdateAnimation(float data);
    private IEnumerator ImageAnimation(float time, float startValue, float endValue, UpdateAnimation updateFunc)
    {
        float startDegree = 0f;
        float endDegree = Mathf.PI * 0.5f; //90 DEG

        // enableAnimation is checked only between legs, so turning it off ends the loop after the
        // current leg.
        while (m_enableAnimation)
        {
            float currentTime = 0;
            while (currentTime <= time)
            {
                currentTime += Time.deltaTime;

                float rate = currentTime / time;

                //easeOutSine
                float sinValue = Mathf.Sin(rate * endDegree + startDegree);
                // Example for Scale at rate 0.5: sin(45°) ≈ 0.707 gives 0.1 × 0.707 + 1 ≈ 1.07.
                updateFunc((endValue - startValue) * sinValue + startValue);

                yield return null;
            }
            // Swapping the ends makes the next leg run back, giving the ping-pong.
            var temp = startValue;
            startValue = endValue;
            endValue = temp;
        }
    }

    private void DisableCoroutine()
    {
        if(m_currentAnimationCoroutine != null)
        {
            StopCoroutine(m_currentAnimationCoroutine);
            m_currentAnimationCoroutine = null;

            // Both scale and color are reset whatever the type, but only when a coroutine was
            // running.
            m_rectTransform.localScale = Vector3.one;
            m_tagImage.color = Color.white;
        }
    }
}
