/*
 * Checkbox button that shows the on sprite when switched and the off sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using VelmeTo;

public class UIFactorySwitchButton : UICheckBoxButton 
{
	#region public member function

	public override void ChangeSwitchSprite ( bool bSwitched )
	{
		if ( bSwitched == true )
			m_image.sprite = m_SwitchOn;
		else
			m_image.sprite = m_SwitchOff;
	}
	#endregion
}
