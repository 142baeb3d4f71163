/*
 * Drops a table cell from 500 units above its target to the target over 0.4 seconds with a sine
 * ease-out. StartAnimation sets the cell and positions and resets the timer, UpdateAnimation moves
 * the cell each frame and reports completion, and EndAnimation snaps the cell to its target.
 */
using UnityEngine;

public class UIImplantTableAnimation : MonoBehaviour, BlTableAnimation
{
    BlTableCell m_animationCell;
    float m_animationTimer = 0.0f;
    Vector2 m_startPosition;
    Vector2 m_endPosition;
    Vector2 m_moveDistance;

    float m_animationTime = 0.4f;

    public Vector2 EndPosition
    {
        set { m_endPosition = value; }
    }
    
    public bool UpdateAnimation()
    {
        bool result = false;

        m_animationTimer += Time.deltaTime;

        if (m_animationTimer < m_animationTime)
        {
            float ratio = m_animationTimer/ m_animationTime;
            m_moveDistance = m_endPosition - m_startPosition;
            // Example: at 0.2 s the ratio is 0.5 and sin(π/4) ≈ 0.707, so the cell has covered
            // about 354 of the 500 units.
            m_animationCell.RectTransform.localPosition = m_startPosition + (m_moveDistance) * Mathf.Sin((ratio * Mathf.PI / 2.0f));
        }
        else
        {
            // Completion does not move the cell; the last frame's position stays until
            // EndAnimation places it exactly.
            result = true;
        }

        return result;
    }

    public void StartAnimation(BlTableCell cell, Vector2 endPosition)
    {
        m_animationCell     = cell;
        m_endPosition       = endPosition;

        m_startPosition     = m_endPosition;
        m_startPosition.y += 500.0f;

        m_animationTimer    = 0.0f;
    }
    public void EndAnimation()
    {
        m_animationCell.RectTransform.localPosition = m_endPosition;
        // Setting the timer to the full time makes any later UpdateAnimation report completion.
        m_animationTimer = m_animationTime;
    }

}
