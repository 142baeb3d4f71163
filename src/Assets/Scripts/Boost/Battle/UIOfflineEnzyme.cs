/*
 * A clickable UI element holds an offline enzyme amount and pulses a glow image while it is shown.
 * On click it plays a sound, splits the amount into a mantissa and an exponent, sends an
 * OfflineEnzyme event, spawns coins that share out the mantissa, and then asks
 * ApplicationStatusController to remove it.
 */
using UnityEngine;

public class UIOfflineEnzyme : MonoBehaviour
{
	double m_enzyme;
	RectTransform m_rectTransform;
	private int m_maxGenerateEnzymeCount = 10;

	private float m_animationLatency = 2.0f;
	private float m_animationTimer;

	private UnityEngine.UI.Image m_glowEffectImage;

	public double Enzyme
	{
		get { return m_enzyme; }
		set { m_enzyme = value; }
	}

	void Awake()
	{
		BlSingleton<InfoSideController>.Instance.Add( gameObject );
		
		// GetComponentsInChildren includes this object's own Image, so index 1 is the next Image
		// found; fewer than two Images throws.
		m_glowEffectImage = GetComponentsInChildren<UnityEngine.UI.Image>()[1];
		
		m_rectTransform = GetComponent<RectTransform>();
    }

	// Update is called once per frame
	void Update()
	{
		m_animationTimer += Time.deltaTime;
		
		if( m_animationTimer < m_animationLatency )
		{
			float ratio = m_animationTimer / m_animationLatency;
			
			Color newColor = m_glowEffectImage.color;
			// Alpha follows sin(π·ratio), going 0→1→0 over each 2-second cycle; for example, a
			// timer of 1.0 gives a ratio of 0.5 and an alpha of 1.
			newColor.a = Mathf.Sin( Mathf.PI * ratio );
			
			m_glowEffectImage.color = newColor;
		}
		else
		{
			m_animationTimer = 0;
		}
	}
	
	// Add Button - Get Enzyme Pack
	public void GetEnzymeClick()
	{
		// play sound	
		BlSoundManager.Instance.Play( BlAudioSource.Type.Effect, "UI_get_enzyme_pack(-3d).wav", 1.0f, false );


		double enzyme;
		int exponent;

		CurrencyHelper.GetTotalCurrencyToExponential( m_enzyme, out enzyme, out exponent );

		TZSceneHelper.Scene().dynamicMessageManager.SendEvent( DynamicMessageType.OfflineEnzyme, new object[]{ enzyme, exponent } );

		// offline enzyme 분배.
		double distributedEnzyme = enzyme / m_maxGenerateEnzymeCount;

		// world 좌표로 변환.
		Vector2 worldPosition = BlVector2Helper.Create( m_rectTransform.position.x, m_rectTransform.position.y ).ToWorldCoordinatePosition();

		// The first nine coins get a tenth of the mantissa each, and the last gets what remains;
		// for example, 5.0 gives nine coins of 0.5 and a final coin of 0.5.
		for( int i = 0; i < m_maxGenerateEnzymeCount; ++i )
		{
			// maxSubCount-1 == i,  마지막 인덱스 일때, 큰 단위로.
			if( m_maxGenerateEnzymeCount - 1 == i )
			{
				// 계산 될 수 있는 가장 큰 단위를 넣고.
				distributedEnzyme = enzyme;
			}
			else
			{
				// 이전 분배한 enzyme을 제거.
				enzyme -= distributedEnzyme;
			}

			DynamicCoinController coin = TZSceneHelper.Scene().coinManager.Enzyme_Generate( worldPosition, (float)distributedEnzyme, exponent );
			coin.MoveToUIImmediately();
		}

		BlSingleton<ApplicationStatusController>.Instance.RemoveUIOfflineEnzyme();
	}
}
