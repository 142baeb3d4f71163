/*
 * Moves one currency image from a start point to a target along a BlBezierCurve over m_flyTime
 * seconds, optionally easing its scale and spin, then calls the subclass's AddCurrencyData and
 * deactivates itself. SetDynamicCurrency must run before Update samples the curve. It also resets
 * the timer, which is what lets a pooled, deactivated instance be reused. SetScaleAnimation and
 * RandomRotate are optional extras applied after it. Deactivation at the end is what the pool
 * manager treats as the object being free again.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIDynamicCurrency : MonoBehaviour
{
    private RectTransform m_rectTransform;
    protected double m_amount;
    private float m_flyTime = 1.0f;

    private BlBezierCurve m_bezierCurve;
    private float m_flyTimer = 0.0f;
    private bool m_bScaleAnimation = false;
    private float m_randRotateValue;
    private Vector3 m_scaleAmount;
    private Vector3 m_startScale;
    private Vector3 m_endScale;

    public RectTransform rectTransform { get { return m_rectTransform; } }
    public bool IsScaleAnimation { set { m_bScaleAnimation = value; } }

    /// <summary>
    /// Called once when the flight finishes, just before the object deactivates; m_amount holds the
    /// value given to SetDynamicCurrency.
    /// </summary>
    protected abstract void AddCurrencyData();

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        m_flyTimer += Time.deltaTime;

        // Until the timer passes m_flyTime the image follows the curve. On the first frame past
        // it, the else branch runs once, because deactivation stops further Updates.
        if( m_flyTimer <= m_flyTime )
        {
            m_rectTransform.position = m_bezierCurve.Position( m_flyTime, m_flyTimer );

            ScaleAnimation();
        }
        else
        {
            // Snaps to m_endScale because the last sampled frame can stop short of it. Clearing
            // the flag means a reused instance needs SetScaleAnimation again.
            if( m_bScaleAnimation )
            {
                m_bScaleAnimation = false;
                m_rectTransform.localScale = m_endScale;
            }

            AddCurrencyData();
            gameObject.SetActive( false );
        }
    }

    public void SetDynamicCurrency( double amount, Vector3 target, Vector3 startPosition, Vector2 firstRange, Vector2 secondRange )
    {
        m_amount = amount;

        m_rectTransform.position = startPosition;

        // Both control points start as copies of the start position, so z is kept. Only x and y
        // are randomised within ±200 of firstRange and secondRange: for example, firstRange.x of
        // 300 gives an x between 100 and 500.
        Vector3 tempFirst = m_rectTransform.position;
        Vector3 tempSecond = m_rectTransform.position;

        tempFirst.x = Random.Range( firstRange.x - 200.0f, firstRange.x + 200.0f );
        tempFirst.y = Random.Range( firstRange.y - 200.0f, firstRange.y + 200.0f );
        tempSecond.x = Random.Range( secondRange.x - 200.0f, secondRange.x + 200.0f );
        tempSecond.y = Random.Range( secondRange.y - 200.0f, secondRange.y + 200.0f );

        m_bezierCurve = new BlBezierCurve( m_rectTransform.position, tempFirst, tempSecond, target );

        m_flyTimer = 0.0f;
    }

    public void RandomRotate()
    {
        // Rotate adds to the current rotation. When scale animation is on, ScaleAnimation
        // overwrites localRotation every frame.
        m_rectTransform.Rotate( new Vector3( 0.0f, 0.0f, Random.Range( 0.0f, 360.0f ) ) );
    }

    void ScaleAnimation()
    {
        if( false == m_bScaleAnimation )
            return;

        // time runs from 0 to 1, and sin(π/2·time) eases out. At time 0.5 the factor is about
        // 0.707, so the scale is startScale plus 70.7% of the difference and the spin is 70.7% of
        // m_randRotateValue.
        float time = m_flyTimer / m_flyTime;
        m_rectTransform.localScale = m_startScale + m_scaleAmount * Mathf.Sin( Mathf.PI / 2.0f * time );
        m_rectTransform.localRotation = Quaternion.AngleAxis( m_randRotateValue * Mathf.Sin( Mathf.PI / 2.0f * time ), Vector3.forward );
    }

    public void SetScaleAnimation( Vector3 startScale, Vector3 endScale )
    {
        m_bScaleAnimation = true;
        m_scaleAmount = endScale - startScale;

        m_startScale = startScale;
        m_endScale = endScale;

        m_randRotateValue = Random.Range( 0.0f, 360.0f );
    }
}
