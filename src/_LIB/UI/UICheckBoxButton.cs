/*
 * Base for two-sprite toggle buttons. It caches the Image and Button on the same object, and each
 * subclass defines how ChangeSwitchSprite swaps the sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UICheckBoxButton : MonoBehaviour
{
	protected Image m_image;

	[SerializeField]
	public Sprite m_SwitchOn;
	[SerializeField]
	public Sprite m_SwitchOff;
	
	protected Button m_button;
	
	public Button UIButton
	{
		get { return m_button; }
	}
	
	/// <summary>
	/// m_image and m_button stay null until this runs, so subclasses must not use them earlier.
	/// </summary>
	private void Awake()
	{
		m_image = GetComponent< Image >();
		m_button = GetComponent< Button >();
	}
	
	public abstract void ChangeSwitchSprite( bool bSwitched );
}
