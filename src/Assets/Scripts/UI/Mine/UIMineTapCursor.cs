using UnityEngine;

//
// 광산 탭 버튼 위의 손가락 커서
// 보이는 동안 UIMineGoldCell 이 매 프레임 PlayAnimation 을 불러 탭하는 듯이 움직이게 한다.
//
public class UIMineTapCursor : MonoBehaviour
{
	#region private member variable

	private float	m_animationTime		= 0.8f;		// 한 번 누르는 시간
	private float	m_pressScale		= 0.2f;		// 누를 때 줄어드는 비율
	private float	m_animationTimer	= 0.0f;
	private Vector3	m_originScale;
	#endregion

	public bool ActiveSelf
	{ get { return gameObject.activeSelf; } }

	void Awake()
	{
		m_originScale = transform.localScale;
	}

	void OnEnable()
	{
		m_animationTimer = 0.0f;
	}

	#region public member function

	public void PlayAnimation()
	{
		m_animationTimer += Time.deltaTime;
		if ( m_animationTimer >= m_animationTime )
			m_animationTimer -= m_animationTime;

		float rate = m_animationTimer / m_animationTime;
		transform.localScale = m_originScale * ( 1.0f - m_pressScale * Mathf.Sin( rate * Mathf.PI ) );
	}
	#endregion
}
