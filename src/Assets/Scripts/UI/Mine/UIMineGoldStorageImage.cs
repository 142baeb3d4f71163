/*
 * Shows the mine's gold storage image at a fill level picked from a fraction: at least 1.0, 0.5 or
 * 0.1 selects the 100, 50 or 10 sprite, and anything below 0.1 hides the image. The glow child is
 * shown only when full, and its animation restarts only when the state enters full from another
 * state.
 */
using UnityEngine;
using VelmeTo;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMineGoldStorageImage : MonoBehaviour 
{
	#region private enumerator

	/// <summary>
	/// The values double as indexes into m_spriteImage, so its first three entries must follow this
	/// order.
	/// </summary>
	enum SpriteIndex
	{
		Gold10 = 0,
		Gold50,
		Gold100,
		None,
	}

	#endregion


	#region private member variable

	private Image m_goldImage;

	[SerializeField]
	public List<Sprite> m_spriteImage;

	private UIMineGoldGlow m_goldGlow;

	private SpriteIndex m_currentState;

	#endregion



	#region public member function

	void Awake ()
	{
		Initialize ();
	}

	public void Initialize()
	{
		m_goldImage = GetComponent<Image>();
		m_goldImage.enabled = false;

		m_goldGlow = GetComponentInChildren<UIMineGoldGlow> ();
		m_goldGlow.gameObject.SetActive ( false );
	}
	
	public void SetGoldState ( float goldPercentage )
	{
		// Does nothing until Initialize has found the glow.
		if ( m_goldGlow == null )
			return;

		bool bEnable = true;

		if ( goldPercentage >= 1.0f )
		{
			m_goldGlow.gameObject.SetActive ( true );

			if ( m_currentState != SpriteIndex.Gold100 )
			{
				m_goldGlow.StopAnimation();
				m_goldGlow.PlayGlowAnimation();
			}

			m_currentState = SpriteIndex.Gold100;

			m_goldImage.sprite = m_spriteImage[ (int)m_currentState ];

		}
		else if ( goldPercentage >= 0.5f )
		{
			m_currentState = SpriteIndex.Gold50;
			m_goldImage.sprite = m_spriteImage[ (int)m_currentState ];
		}
		else if ( goldPercentage >= 0.1f )
		{
			m_currentState = SpriteIndex.Gold10;

			m_goldImage.sprite = m_spriteImage[ (int)m_currentState ];
		}
		else
		{
			m_goldGlow.StopAnimation();
			bEnable = false;
			m_currentState = SpriteIndex.None;
		}



		if ( m_currentState != SpriteIndex.Gold100 )
		{
			m_goldGlow.gameObject.SetActive ( false );
		}


		m_goldImage.enabled = bEnable;
	}
	#endregion
}
