using UnityEngine;

//
// 광산 탭 이펙트 풀
// 자식 이펙트(Animator)를 차례로 탭한 화면 위치에 켜고 "bPlay" 로 재생한다.
// 재생이 끝나면 UIMineEffectAnimatorReadyState 가 이펙트를 다시 끈다.
//
public class UIMineTapEffectManager : MonoBehaviour
{
	#region private member variable

	private Animator[]	m_effectArray;
	private int			m_effectIndex = 0;
	#endregion

	void Awake()
	{
		m_effectArray = GetComponentsInChildren<Animator>( true );
		for ( int i = 0 ; i < m_effectArray.Length ; ++i )
			m_effectArray[ i ].gameObject.SetActive( false );
	}

	#region public member function

	public void PlayEffect( Vector3 screenPosition )
	{
		if ( m_effectArray.Length == 0 )
			return;

		Animator effect = m_effectArray[ m_effectIndex ];
		m_effectIndex = ( m_effectIndex + 1 ) % m_effectArray.Length;

		// Screen Space 캔버스: 화면 좌표가 곧 위치
		effect.transform.position = new Vector3( screenPosition.x , screenPosition.y , effect.transform.position.z );
		effect.gameObject.SetActive( true );
		effect.SetBool( "bPlay" , true );
	}
	#endregion
}
