/*
 * Shows how many received gifts are waiting. While any gifts are waiting, the button is in gift
 * mode: its glow pulses, and a click spawns a gift drone. Otherwise a click opens the gift popup,
 * unless the social popup is already active. UpdateButtonState rereads the received-gift count, so
 * it must be called after that list changes, as the gift creator does after removing a record.
 */
using VelmeTo;
using UnityEngine;
using UnityEngine.UI;

public class UISocialButton : MonoBehaviour
{
	public UIImageText m_giftCountImage;
	/// <summary>
	/// True while the received-gift list is not empty; UpdateButtonState sets it, and Update and
	/// OnButtonClicked read it.
	/// </summary>
	private bool bGetGiftMode;
	private float m_animationLatency = 1.5f;
	private float m_animationTimer = 0.0f;
	
	[SerializeField]
	private Image m_glowEffectImage;

	private void Start()
	{
		UpdateButtonState();
	}

	private void Update()
	{
		if( bGetGiftMode )
		{
			m_animationTimer += Time.deltaTime;

			if( m_animationTimer < m_animationLatency )
			{
				float timeRatio = m_animationTimer / m_animationLatency;
				Color color = m_glowEffectImage.color;
				// Alpha follows sin(pi * t / 1.5), rising from 0 to 1 and back to 0 once every 1.5
				// s; for example, at 0.75 s the alpha is 1.
				color.a = Mathf.Sin( Mathf.PI * timeRatio );
				m_glowEffectImage.color = color;
			}
			else
			{
				m_animationTimer = 0.0f;
			}
		}
		else
		{
			// Resetting here makes the next gift mode start its pulse from zero alpha.
			m_animationTimer = 0.0f;
		}
	}

	public void OnButtonClicked()
	{
		// Clicks are ignored while the tutorial does not allow this kind of user action.
		if( !BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid( TutorialSubStepUserAction.Type.Etc ) )
		{
			return;
		}

		if( bGetGiftMode )
		{
			UISocialGiftCreator generator = new UISocialGiftCreator();
			StartCoroutine( generator.GenerateGiftDrone( this ) );
		}
		else
		{
			bool bCreatePopup = true;

			if( UIPopupManager.socialLayerPopup != null && UIPopupManager.socialLayerPopup.gameObject.activeSelf )
			{
				bCreatePopup = false;
			}

			if( bCreatePopup )
			{
				UIPopupManager.CreateSocialPopup( UISocialContextType.Gift, true );
			}
		}
	}

	public void UpdateButtonState()
	{
		int count = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.ListCount();

		if( count == 0 )
		{
			m_giftCountImage.gameObject.SetActive( false );
			bGetGiftMode = false;

			Color color = m_glowEffectImage.color;
			color.a = 0.0f;
			m_glowEffectImage.color = color;
		}
		else
		{
			m_giftCountImage.gameObject.SetActive( true );
			m_giftCountImage.UIText.text = count.ToString();
			bGetGiftMode = true;
		}
	}
}
