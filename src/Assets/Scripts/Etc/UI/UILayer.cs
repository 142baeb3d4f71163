/*
 * Base component for UI layers that resize to the screen and open or close with an optional scale
 * animation. Awake caches the rect transform and images, records the starting local scale, adds
 * LayerAnimationStateCallback to the layer event delegate and resizes the layer. Open marks the
 * layer as current with the controller and raises WillBeOpen, then plays the open animation, which
 * raises Opened when it ends. Close raises WillBeClose and then Closed in the same way, and can
 * run a finish callback after the animation. The static canvas scale factor is shared by every
 * layer and is read on the first Open of any layer.
 */
using UnityEngine;
using System.Collections;
using System.Text;

//
// 레이어 기반 UI 스크립트
// 
public abstract class UILayer : MonoBehaviour {

    protected RectTransform       m_rectTransform = null;

    /// <summary>
    /// Must be assigned before the first Open of any layer, because its scaleFactor is read there.
    /// </summary>
    public Canvas       m_mainCanvas;                   // 캔버스 스크립트 - 레이어 꺼질 때 & 켜질 때 UI 캔버스의 상하 조정시 사용
    public UnityEngine.UI.Image   m_backgroundImage = null;

    protected UnityEngine.UI.Image m_layerImage     = null;
    protected UnityEngine.UI.Image[] m_layerSubImage = null;

    // [21.8] 일종의 닫히고 열리기 전 후에 특정 명령을 실행해줄 수 있도록 했다.
    public delegate void EventLayerCallback(UILayer layer, EventLayer eventLayer);

    public delegate void AnimationCallback();

    //
    // 레이어 이벤트
    //
    public enum EventLayer
    {
        /// <summary>
        /// Events come in pairs: WillBeOpen then Opened on Open, and WillBeClose then Closed on
        /// Close.
        /// </summary>
        WillBeOpen  = 0,        // 열릴려는 시점
        Opened,                 // 열린 시점 (완전히 열림)
        WillBeClose,            // 닫힐려는 시점
        Closed,                 // 닫힌 시점 (완전히 닫힘)
    }

    //
    // 씬에 Open Or close 될 때 사용할 애니매이션
    //
    public enum SceneAnimation
    {
        None        = 0,
        ScaleUp     ,
        ScaleDown   ,
        AlphaUp     ,
        AlphaDown   ,
    }

    // 레이어를 여는 GNB의 종류
    public abstract UILayerController.GNBLayer GNBType();

    /// <summary>
    /// This is multicast, and Awake adds LayerAnimationStateCallback to it, so the controller's
    /// IsLayerAnimating flag follows every event that is raised.
    /// </summary>
    protected EventLayerCallback m_callBack = null;

    /// <summary>
    /// The setter only adds handlers, so setting it twice keeps both, and this property cannot
    /// remove one.
    /// </summary>
    public EventLayerCallback LayerCallBack { set { m_callBack += value; } }

    // Open할 때 애니메이션
    protected abstract SceneAnimation OpenAnimation();

    // Close할 때 애니메이션
    protected abstract SceneAnimation CloseAnimation();

    // level에서 씬을 엔터한 순간.
    public virtual void OnLevelEnter( BlMemoryStream memoryStream )     { }
    public virtual void OnLevelExit ( BlMemoryStream memoryStream )     { }


    // 현재 레이어의 크기 비율
    float m_realScale = 0.0f;
    /// <summary>
    /// Set by ResizeByResolution to the canvas factor times the x local scale.
    /// </summary>
    public float RealScale { get { return m_realScale; } }

    protected StringBuilder m_strBuilder        = new StringBuilder();
    protected Vector2       m_originLayerScale  = new Vector2();

    // 이 씬이 열려있던 시간
    float m_openedTime = 0.0f;

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_layerImage    = GetComponent<UnityEngine.UI.Image>();
        m_layerSubImage = GetComponentsInChildren<UnityEngine.UI.Image>();

        // Recorded before the first resize, so later size ratios always use the prefab's scale and
        // not an already resized one.
        m_originLayerScale  = m_rectTransform.localScale;
        m_callBack += new EventLayerCallback( LayerAnimationStateCallback );

        ResizeByResolution( Screen.width, Screen.height );

        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        // Counts seconds while the layer is enabled, and is reset on enable and disable; Close()
        // passes it to the advertise manager.
        m_openedTime += Time.deltaTime;
        OnUpdate();
    }
    void OnEnable()
    {
        m_openedTime = 0.0f;
        Enable();
    }
    void OnDisable()
    {
        m_openedTime = 0.0f;
        Disable();
    }

    protected virtual void OnAwake() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
    protected virtual void Enable() { }
    protected virtual void Disable() { }

    // 팝업을 여는 함수
    // 팝업을 끄는 함수(실제로 끄는게 아니라 비활성화 시킴)
    static float m_scaleFactor = -1.0f;
    public void Open()
    {
        // Only the first Open of any layer copies the canvas factor into the static field, and
        // every layer reuses it after that.
        if( m_scaleFactor < 0.0f )
        {
            m_scaleFactor = m_mainCanvas.scaleFactor;
        }

        // Resizes again because the call in Awake may have run before the factor was known and
        // used 1.
        ResizeByResolution( Screen.width, Screen.height );

        BlSingleton<UILayerController>.Instance.SetCurrentlayer( GNBType(), null );
        
        // 열려있는 레이어에 따라 GNB의 버튼 상태 고정을 해준다.
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBOpenImage( GNBType() ); 

        // Layer BackGround Image 활성화
        if( m_backgroundImage != null )  m_backgroundImage.gameObject.SetActive( true );

        // Layer Open 이벤트
        if( m_callBack != null ) m_callBack( this, UILayer.EventLayer.WillBeOpen );
     
        // Open Animation
		PlaySceneAnimation (OpenAnimation (), UILayer.EventLayer.Opened, null);
        TZSceneHelper.Scene().PopupEnabled();
    }

    public void Close( AnimationCallback finishCallback )
    {
        BlSingleton<UILayerController>.Instance.SetCurrentlayer( UILayerController.GNBLayer.None, this );

        // Layer BackGround Image 비활성화
        if (m_backgroundImage != null)  m_backgroundImage.gameObject.SetActive(false);

        // Layer Close 이벤트
        if( m_callBack != null ) m_callBack(this, UILayer.EventLayer.WillBeClose);

        // Close Animation
        PlaySceneAnimation(CloseAnimation(), UILayer.EventLayer.Closed, finishCallback);
        TZSceneHelper.Scene().PopupDisabled();
    }

    /// <summary>
    /// Reports the open time and restores the GNB button image, then closes without a finish
    /// callback.
    /// </summary>
    public void Close()
    {
        BlSingleton<TZAdvertiseManager>.Instance.ShowScreenViewWithGNBCondition(m_openedTime);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(GNBType());
        Close( null );
    }

    // 각각의 팝업마다 안에 닫기 버튼에 연결할 이벤트.
    public void CloseButtonClicked()
    {
		// Plays the touch sound but makes no advertise call before closing.
		BlSoundManager.Instance.Play (BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(GNBType());
        Close( null );
    }

    // Open & Close 될 때 애니메이션을 화면 크기 비율 확대 & 축소 사용
    public void PlaySceneAnimation( SceneAnimation animationType, EventLayer callbackEvent, AnimationCallback finishCallback )
    {
        // Only ScaleUp and ScaleDown animate; None, AlphaUp and AlphaDown raise the event at once,
        // in the same call.
        switch( animationType )
        {
            case SceneAnimation.ScaleUp:
                StartCoroutine( ScaneSizeScaleAnimation( 0.3f, 1.0f, true, callbackEvent, finishCallback ) );
                break;
            case SceneAnimation.ScaleDown:
                StartCoroutine( ScaneSizeScaleAnimation( 0.3f, 1.0f, false, callbackEvent, finishCallback ) );
                break;
            default:
                if( m_callBack != null ) m_callBack( this, callbackEvent );
                break;
        }
    }

    void LayerAnimationStateCallback( UILayer layer, EventLayer eventLayer )
    {
        switch( eventLayer )
        {
            case UILayer.EventLayer.WillBeOpen:
                BlSingleton<UILayerController>.Instance.IsLayerAnimating = true;
            break;
            case UILayer.EventLayer.WillBeClose:
                BlSingleton<UILayerController>.Instance.IsLayerAnimating = true;
            break;
            case UILayer.EventLayer.Opened:
                BlSingleton<UILayerController>.Instance.IsLayerAnimating = false;
            break;
            case UILayer.EventLayer.Closed:
                BlSingleton<UILayerController>.Instance.IsLayerAnimating = false;
            break;
        }
    }

    // 해상도에 맞춰 크기를 결정해줌
    protected void ResizeByResolution( float screenX, float screenY )
    {
        if( IsResizingLayer() == false )   return;

        // The factor is -1 before any Open, so it is taken as 1.
        float currentScaleFactor = m_scaleFactor;
        if( currentScaleFactor < 0.0f )
        {
            currentScaleFactor = 1.0f;
        }


        // 실제 레이어의 비율
        float ratioX = m_rectTransform.sizeDelta.x * m_originLayerScale.x * currentScaleFactor;
        float ratioY = m_rectTransform.sizeDelta.y * m_originLayerScale.y * currentScaleFactor;

        // Example with sizeDelta 640x960, scale 1, factor 1 and screen 1080x1920: screenY stays
        // 1920, and x = 1920*640/960 = 1280.
        Vector2 scale = new Vector2();
        // Height 기준 스케일 조절
        screenY *= m_rectTransform.sizeDelta.y / 960.0f;

        scale.y = screenY;
        scale.x = (float)scale.y * (float)ratioX / (float)ratioY;

        // 넓이가 너무 넓으면 가로 기준으로 재조종
        if( scale.x > screenX )
        {
            // In the example 1280 > 1080, so x = 1026 and y = 1026*960/640 = 1539, which keeps the
            // aspect ratio with a 5% margin.
            scale.x = screenX * 0.95f;
            scale.y = (float)scale.x * (float)ratioY / (float)ratioX;
        }

        // Dividing by the layer's current sizes turns the pixel targets into local scale, so the
        // example gives 1.603 on both axes.
        scale.x = scale.x / ratioX;
        scale.y = scale.y / ratioY;

        m_rectTransform.localScale = scale;
        m_realScale = currentScaleFactor * m_rectTransform.localScale.x;
    }

    // 레이어가 커졌다 줄어들었다 하는 애니메이션
    protected IEnumerator ScaneSizeScaleAnimation( float time, float speed, bool bUpScale, EventLayer callbackEvent, AnimationCallback finishCallback )
    {
        float StartDegree   = 0.0f;
        float EndDegree     = 110.0f;
        // The end scale of the earlier resize is taken as the full size, and the sine curve is
        // multiplied onto it.
        Vector3 originScale = m_rectTransform.localScale;

        if( bUpScale == false )
        {
            // Scaling up sweeps 0 to 110 degrees; scaling down runs 110 back to 0 degrees. Both
            // pass the peak of 1.0641 at 90 degrees.
            StartDegree = 110.0f;
            EndDegree   = -110.0f;
        }

        StartDegree *= Mathf.Deg2Rad;
        EndDegree *= Mathf.Deg2Rad;

        float currentTime = 0.0f;
        while( currentTime <= time )
        {
            currentTime += Time.deltaTime * speed;

            float rate = (float)( currentTime / time );
            // Leaves the loop before the last frame so the exact end value is set below.
            if( rate >= 1.0f )
            {
                break;
            }

            float sinValue = Mathf.Sin( (float)( rate * EndDegree + StartDegree ) ) * 1.0641f;
            m_rectTransform.localScale = originScale * sinValue;

            yield return null;
        }

        // When scaling up, sin(110°)*1.0641 is about 1, which gives the original scale; when
        // scaling down, sin(0) gives zero scale.
        m_rectTransform.localScale = originScale * Mathf.Sin( (float)( EndDegree + StartDegree ) ) * 1.0641f;

        // Layer finish event
        if( m_callBack != null ) m_callBack( this, callbackEvent );
        // Animation finish callback
        if( finishCallback != null ) finishCallback();

        yield return null;
    }


    protected string CurrencyToString( double currency )
    {         
        return BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent( currency );
    }

    /// <summary>
    /// Override to return false to skip resizing in both Awake and Open.
    /// </summary>
    protected virtual bool IsResizingLayer() { return true;}
}
