/*
 * Plays a repeating glow: at each animation end the start and end alpha are swapped and the
 * animation plays again, so it alternates between 0 to 1 and 1 to 0.
 */
using UnityEngine;

public class UIMineGoldGlow : UISpriteAnimator 
{
	#region private member variable

	private float m_startAlpha = 0;
	private float m_endAlpha = 1;
	#endregion
	#region public member function
	
	protected override void OnAwake()
	{
		m_callback += EventCallbackGoldGlow;
	}
	
	protected void EventCallbackGoldGlow( UISpriteAnimator layer , EventAnimation eventAnimation )
	{
		switch( eventAnimation )
		{
		case EventAnimation.AnimationEnd:
			{
				float temp;
				temp = m_startAlpha;
				m_startAlpha = m_endAlpha;
				m_endAlpha = temp;
				PlayGlowAnimation();
			}break;
			
		}
	}
	
	public void PlayGlowAnimation()
	{
		PlayImageAlphaAnimation( 1.0f , m_startAlpha , m_endAlpha );
	}
	#endregion
}
