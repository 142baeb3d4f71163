/*
 * Supplies fixed start and end positions for a one-shot glow move, moving up from y -30 to 30 at x
 * -190.
 */
using UnityEngine;

public class UILaboratoryLevelUpLabelEffect : UIGlowMoveEffectOnce
{
	private Vector3		m_startPosition = new Vector3(-190, -30, 0);
	private Vector3		m_endPosition = new Vector3(-190, 30, 0);

	protected override Vector3 StartPosition()
	{
		return m_startPosition;
	}

	protected override Vector3 EndPosition()
	{
		return m_endPosition;
	}
}
