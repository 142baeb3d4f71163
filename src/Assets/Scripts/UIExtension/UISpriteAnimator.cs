/*
 * Animates a UI Image on the same object by running coroutines that pass a sine-eased value to a
 * setter each frame, changing its alpha, its x and y scale, or its local position. Awake caches
 * the Image and RectTransform that the setters read, so animations should start only after Awake
 * has run. Each coroutine raises Callback with AnimationStart before its first frame and with
 * AnimationEnd after its last. StopAnimation halts all of them without the end event. Several
 * animations can run at once, and each writes its own property every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAnimator : MonoBehaviour
{
    public enum EventAnimation { AnimationStart, AnimationEnd }
    public delegate void EventCallback(UISpriteAnimator layer, EventAnimation eventAnimation);
    public delegate void ProcessingAnimationData(float data);
    public delegate void ProcessingAnimationDataWithVector3(Vector3 data);

    protected Image m_image;
    protected RectTransform m_rectTransform;
    protected EventCallback m_callback;

    public RectTransform rectTransform { get { return m_rectTransform; } }

    /// <summary>
    /// One delegate is invoked by every ImageAnimation overload; assigning it replaces any earlier
    /// handler, while += through the property combines handlers.
    /// </summary>
    public UISpriteAnimator.EventCallback Callback { get { return m_callback; } set { m_callback = value; } }

    void Awake()
    {
        m_image = GetComponent<Image>();
        m_rectTransform = GetComponent<RectTransform>();
        // Runs after both components are cached, so a subclass override can rely on them.
        OnAwake();
    }

    protected virtual void OnAwake()
    {

    }

	/// <summary>
	/// Fades only the alpha channel and keeps the Image's current RGB on every frame.
	/// </summary>
	public void PlayImageAlphaAnimation(float time, float startValue, float endValue)
    {
        StartCoroutine(ImageAnimation(time, startValue, endValue, (float data) =>
        {
            Color imageColor = m_image.color;
            imageColor.a = data;
            m_image.color = imageColor;
        }));
    }

    /// <summary>
    /// Degrees pass through to the phase-shifted overload; see its example.
    /// </summary>
    public void PlayImageAlphaAnimation(float time, float startValue, float endValue, float startDegree, float endDegree)
    {
        StartCoroutine(ImageAnimation(time, startValue, endValue, startDegree, endDegree, (float data) =>
        {
            Color imageColor = m_image.color;
            imageColor.a = data;
            m_image.color = imageColor;
        }));
    }

    /// <summary>
    /// Scales x and y together to the same value and leaves z unchanged.
    /// </summary>
    public void PlayImageScaleAnimation(float time, float startValue, float endValue)
    {
        StartCoroutine(ImageAnimation(time, startValue, endValue, (float data) =>
        {
            Vector3 localScale = m_rectTransform.localScale;
            localScale.x = data;
            localScale.y = data;
            m_rectTransform.localScale = localScale;
        }));
    }

    /// <summary>
    /// Moves only the local y, so x and z keep their values each frame.
    /// </summary>
    public void PlayImagePositionAnimation(float time, float startValue, float endValue)
    {
        StartCoroutine(ImageAnimation(time, startValue, endValue, (float data) =>
        {
            Vector3 localPosition = m_rectTransform.localPosition;
            localPosition.y = data;
            m_rectTransform.localPosition = localPosition;
        }));
    }

    public void PlayImagePositionAnimation(float time, Vector3 startValue, Vector3 endValue)
    {
        StartCoroutine(ImageAnimation(time, startValue, endValue, (Vector3 data) =>
        {
            Vector3 localPosition = m_rectTransform.localPosition;
            localPosition = data;
            m_rectTransform.localPosition = localPosition;
        }));
    }

    /// <summary>
    /// Eases from startValue to endValue with sin(rate × 90°), which moves fast at first and slows
    /// near the end; for example, easing from 0 to 1, the value at half the time is sin(45°) ≈
    /// 0.71.
    /// </summary>
    public System.Collections.IEnumerator ImageAnimation(float time, float startValue, float endValue, ProcessingAnimationData func)
    {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);
        float startDegree = 0.0f;
        float endDegree = 90.0f * Mathf.Deg2Rad;
        float currentTime = 0.0f;
        while (currentTime <= time)
        {
            // Time advances before rate is computed, so the first frame already applies a nonzero
            // step.
            currentTime += Time.deltaTime;
            float rate = currentTime / time;
            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);
            yield return null;
        }
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);
        // The extra yield delays completion by one frame for any caller yielding on this
        // coroutine.
        yield return null;
    }

    /// <summary>
    /// Angles are in degrees, and the value is start + (end − start) × sin(rate × endDegree +
    /// startDegree), so startDegree is a phase offset. With startDegree 90 and endDegree 90, the
    /// angle runs from 90° to 180° and the value moves from endValue back to startValue.
    /// </summary>
    public System.Collections.IEnumerator ImageAnimation(float time, float startValue, float endValue, float startDegree, float endDegree, ProcessingAnimationData func)
    {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);
        startDegree *= Mathf.Deg2Rad;
        endDegree *= Mathf.Deg2Rad;

        float currentTime = 0.0f;
        while (currentTime <= time)
        {
            currentTime += Time.deltaTime;
            float rate = currentTime / time;
            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);
            yield return null;
        }
        // Applies the rate-1 value once more after the loop, so the last write is exactly the
        // curve's end however the frames fell.
        func((endValue - startValue) * Mathf.Sin(1.0f * endDegree + startDegree) + startValue);
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);
        yield return null;
    }

    /// <summary>
    /// Uses the same easing as the float overload, applied to all three components at once through
    /// Vector3 arithmetic.
    /// </summary>
    public System.Collections.IEnumerator ImageAnimation(float time, Vector3 startValue, Vector3 endValue, ProcessingAnimationDataWithVector3 func)
    {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);
        float startDegree = 0.0f;
        float endDegree = 90.0f * Mathf.Deg2Rad;
        float currentTime = 0.0f;
        while (currentTime <= time)
        {
            currentTime += Time.deltaTime;
            float rate = currentTime / time;
            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);
            yield return null;
        }
        func((endValue - startValue) * Mathf.Sin(1.0f * endDegree + startDegree) + startValue);
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);
        yield return null;
    }

    /// <summary>
    /// Stops every coroutine on this component, including ones started elsewhere, so no
    /// AnimationEnd fires and properties keep their last written values.
    /// </summary>
    public void StopAnimation()
    {
        StopAllCoroutines();
    }
}
