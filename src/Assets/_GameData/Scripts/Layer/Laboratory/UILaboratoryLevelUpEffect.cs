/*
 * Plays a group of child effect animations together: Awake finds them and hides them, and
 * StartAnimation shows each one again and starts it with the same duration.
 */
using UnityEngine;

public class UILaboratoryLevelUpEffect : MonoBehaviour
{
	private UIEffectAnimation[]			m_effects;						// UIEffectAnimation

	void Awake()
	{
		// Gathered before hiding, since GetComponentsInChildren skips inactive objects by default.
		m_effects = GetComponentsInChildren<UIEffectAnimation>();

		for(int index = 0; index < m_effects.Length; index++)
		{
			m_effects[index].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the animation.
	/// </summary>
	/// <param name="animationTime">Animation time.</param>
	public void StartAnimation(float animationTime)
	{
		for(int index = 0; index < m_effects.Length; index++)
		{
			m_effects[index].gameObject.SetActive(true);
			m_effects[index].StartAnimation(animationTime);
		}
	}
}
