/*
 * Fills guide texts from GuideDataTable, one entry per frame, sizing each text to its content and
 * shrinking its paired image when it is too wide. While filling, the parent Mask stays collapsed
 * and the scroll layer's cell hiding is off. After the last entry, the layer is resized and
 * re-sorted and the mask is restored. Start begins this loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuideObject : MonoBehaviour 
{
	private RectTransform m_rectTransform = null;	
		
	private UIScrollLayer m_scrollLayer = null;
	private Text[] m_textList = null;
	private Image[] m_imageList = null;
	
	private UILayerButton m_button = null;
	private Mask m_maskLayer = null;
	private Vector2 m_maskLayerSize = Vector2.zero;
	
	private bool m_bInitialize = false;
	private int m_index = 0;
	
	private void Awake()
	{
		m_rectTransform = GetComponent< RectTransform >();
		m_scrollLayer = GetComponentInParent< UIScrollLayer >();
		m_textList = GetComponentsInChildren< Text >();
		m_imageList = GetComponentsInChildren< Image >();
		
		m_button = GetComponentInChildren< UILayerButton >();
		
		m_maskLayer = GetComponentInParent< Mask >();
		// The mask's real size is kept so Update can restore it after filling.
		m_maskLayerSize = m_maskLayer.rectTransform.sizeDelta;
		m_maskLayer.rectTransform.sizeDelta = Vector2.zero;
	}
	
	private void Start()
	{
		m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold( FontSizeType.Mid_A, BlSingleton< StringDataTable >.Instance.Get( "csm011" ) );
		
		m_bInitialize = true;
		m_index = 0;
	}
	
	private void Update()
	{
		if( m_bInitialize != false )
		{
			m_scrollLayer.disableHideCell = false;
			// The last Text is never filled. For example, 5 Texts give textCount 4, so indices 0
			// to 3 are filled.
			int textCount = m_textList.Length - 1;
				
			if( m_index < textCount )
			{
				// Keys are three-digit and 1-based: index 0 reads "hlp001".
				SetText( m_textList[ m_index ], BlSingleton< GuideDataTable >.Instance.Get( string.Format( "hlp{0:000}", m_index + 1 ) ) );
				
				if( m_index < m_imageList.Length )
				{
					m_imageList[ m_index ].SetNativeSize();
				
					if( m_imageList[ m_index ].rectTransform.sizeDelta.x > m_rectTransform.sizeDelta.x )
					{
						// For example, a native width of 800 in a 600-wide object gives scale 0.75
						// for x and y.
						float scale = m_rectTransform.sizeDelta.x / m_imageList[ m_index ].rectTransform.sizeDelta.x;
						Vector3 imageScale = m_imageList[ m_index ].rectTransform.localScale;
						imageScale.x = scale;
						imageScale.y = scale;
						m_imageList[ m_index ].rectTransform.localScale = imageScale;
					}
				}
			}
		
			m_index ++;
		
			// If textCount is zero or less, this also ends the loop on the first Update.
			if( m_index >= textCount )
			{	
				// Runs only after every height is set, so the layout uses the final sizes.
				m_scrollLayer.RefreshLayerSize();
				m_scrollLayer.SortCellPosition();
				m_scrollLayer.disableHideCell = true;
				m_maskLayer.rectTransform.sizeDelta = m_maskLayerSize;
				
				m_bInitialize = false;
			}
		}
	}
	
	private void SetText( Text text, string textContext )
	{
		text.text = textContext;
		Vector2 sizeDelta = text.rectTransform.sizeDelta;
		// preferredHeight reflects the text just assigned, so the rect grows or shrinks to fit it.
		sizeDelta.y = text.preferredHeight;
		text.rectTransform.sizeDelta = sizeDelta;
	}
	
	public void OnSupportButtonClicked()
	{
		TZEmail.SendSupportEmail();
	}
}
