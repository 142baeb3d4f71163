using UnityEngine;

//
// 메뉴 레이어 관리
// GMB 버튼이 OpenLayer 로 레이어를 열고 닫는다. 한 번에 한 레이어만 열린다.
// 레이어는 열릴 때 SetCurrentlayer( 타입, null ), 닫힐 때 SetCurrentlayer( None, 자신 ) 으로 알려준다.
//
public class UILayerController : BlSingleton<UILayerController>
{
    // GMBController.GNBButtonOrder 와 같은 순서 (LayerArray 인덱스)
    public enum GNBLayer
    {
        Heroes      = 0,
        Laboratory  = 1,
        MineFactory = 2,
        Implant     = 3,
        ItemShop    = 4,
        Setting,
        Trophy,
        None,
    }

    private GMBController   m_GNBController    = null;
    private UILayer[]       m_layerArray            = null;
    private GameObject      m_background            = null;
    private UILayer         m_currentLayer          = null;
    private GNBLayer   m_currentLayerType      = GNBLayer.None;
    private bool            m_bLayerAnimating       = false;
    private int             m_popupCount            = 0;

    public GMBController GNBController
    {
        get { return m_GNBController; }
        set { m_GNBController = value; }
    }

    public UILayer[] LayerArray
    {
        get { return m_layerArray; }
        set { m_layerArray = value; }
    }

    public GameObject Background
    {
        get { return m_background; }
        set { m_background = value; }
    }

    public UILayer CurrentLayer
    { get { return m_currentLayer; } }

    // 열린 레이어의 GNBLayer 값, 없으면 -1
    public int LayerIndex
    { get { return ( m_currentLayer == null ) ? -1 : (int)m_currentLayerType; } }

    public bool IsLayerOpened
    { get { return m_currentLayer != null; } }

    // 레이어가 열리거나 닫히는 애니메이션 중 (UILayer 가 설정)
    public bool IsLayerAnimating
    {
        get { return m_bLayerAnimating; }
        set { m_bLayerAnimating = value; }
    }

    public int PopupCount
    {
        get { return m_popupCount; }
        set { m_popupCount = value; }
    }

    // 씬이 열릴 때 GMBController 가 레이어들을 넘겨준 뒤 호출
    public void Initialize()
    {
        m_currentLayer      = null;
        m_currentLayerType  = GNBLayer.None;
        m_bLayerAnimating   = false;
        // Clears the popup count along with the layer state.
        m_popupCount        = 0;

        // Every layer starts hidden, and OpenLayer activates one before opening it.
        for( int i = 0; i < m_layerArray.Length; ++i )
        {
            m_layerArray[i].gameObject.SetActive( false );
        }
    }

    public UILayer GetLayer( GNBLayer layerType )
    {
        return m_layerArray[(int)layerType];
    }

    // 레이어를 연다. 이미 열려있는 레이어면 닫고, 다른 레이어가 열려있으면 그 레이어를 닫고 연다.
    // 새로 열었으면 true
    public bool OpenLayer( GNBLayer layerType )
    {
        // While a layer is animating, requests are dropped and false is returned.
        if( m_bLayerAnimating )     return false;

        UILayer layer = GetLayer( layerType );

        // Asking for the open layer again closes it, acting as a toggle.
        if( m_currentLayer == layer && m_currentLayerType == layerType )
        {
            layer.Close();
            return false;
        }

        if( m_currentLayer != null )
        {
            m_currentLayer.Close();
        }

        // The layer must be active before Open, since Initialize hid all of them.
        layer.gameObject.SetActive( true );
        layer.Open();
        return true;
    }

    // UILayer.Open : ( 타입, null ) / UILayer.Close : ( None, 닫히는 레이어 ) / 씬 전환 : ( None, null )
    public void SetCurrentlayer( GNBLayer layerType, UILayer layer )
    {
        if( layerType == GNBLayer.None )
        {
            // 닫히는 레이어가 이미 다른 레이어로 바뀌었으면 그대로 둔다
            if( layer == null || layer == m_currentLayer )
            {
                m_currentLayer      = null;
                m_currentLayerType  = GNBLayer.None;
            }
            return;
        }

        m_currentLayerType  = layerType;
        // A null layer falls back to the LayerArray slot of that type.
        m_currentLayer      = ( layer != null ) ? layer : GetLayer( layerType );
    }
}
