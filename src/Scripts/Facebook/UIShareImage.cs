/*
 * Caches the RectTransform and the first UIImageTextList and UIDoubleTextList under this object
 * during Awake. Read-only properties expose them, and each stays null until Awake runs.
 */
using UnityEngine;

public class UIShareImage : MonoBehaviour 
{
	private RectTransform m_rectTransform = null;
	public RectTransform rectTransform { get { return m_rectTransform; } }
	
	private UIImageTextList m_imageTextList = null;
	public UIImageTextList imageTextList { get { return m_imageTextList; } }

	private UIDoubleTextList m_doubleTextList = null;
	public UIDoubleTextList doubleTextList { get { return m_doubleTextList; } }
	
	private void Awake()
	{
		m_rectTransform = GetComponent< RectTransform >();
		m_imageTextList = GetComponentInChildren< UIImageTextList >();
		m_doubleTextList = GetComponentInChildren< UIDoubleTextList >();
	}
}
