/*
 * Shows a star rating by activating the first achieveLevel star images and hiding the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrophyAchievementImage : MonoBehaviour
{
	public Image[] m_stars;

	private void Awake()
	{
		// Collected in hierarchy order, so the child order decides which stars light first.
		m_stars = GetComponentsInChildren< Image >();
	}

	public void ActiveAchievement( int achieveLevel )
	{
		for( int i = 0; i < m_stars.Length; ++i )
		{
			if( i < achieveLevel )
			{
				m_stars[ i ].gameObject.SetActive( true );
			}
			else
			{
				m_stars[ i ].gameObject.SetActive( false );
			}
		}
	}
}
