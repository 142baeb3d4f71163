/*
 * Drives one on-screen message box through the states Ready, Opening, Show, Closing and Finish.
 * Initialize stores the data and sets Ready, and Show makes the box visible and enters Opening.
 * After that, OnUpdate moves the states forward each frame. When animation is on, the animator's
 * AnimationEnd event ends Opening and Closing instead of OnUpdate. Every state change goes through
 * SetStatus, which reports the new status to the caller's callback and then runs that state's side
 * effects, such as starting a tween or turning the object off at Finish.
 */
using UnityEngine;

public struct DynamicMessageData
{
	public DynamicMessageData(DynamicMessageStatus _status, DynamicMessageType _type, string _message, float _showingTime)
	{
		status = _status;
		type = _type;
		message = _message;
		showingTime = _showingTime;
	}

	public DynamicMessageStatus status;
	public DynamicMessageType type;
	public string message;
	public float showingTime;
}

public class DynamicMessageController : BlMonoBehaviourObject
{
	RectTransform m_rectTransform;
	public RectTransform rectTransform {
		get {
			return m_rectTransform;
		}
	}

	// Animation 시작, 재생완료 시에 불리는 Callback
	public delegate void OnStatusCallback(DynamicMessageController sender, DynamicMessageStatus status, params object [] data );
	OnStatusCallback	m_statusCallback;

	DynamicMessageData m_data;
	/// <summary>
	/// The getter returns a copy of the struct, so changing the returned status does not change
	/// this controller's state.
	/// </summary>
	public DynamicMessageData data {
		get {
			return m_data;
		}
	}

	/// <summary>
	/// Stays at -1 until Initialize stores the caller's order.
	/// </summary>
	[HideInInspector]
	public int alignmentOrder = -1;


	// DynamicMessageController는 MessageData를 기반으로 자신의 오브젝트를 스스로 구성한다.
	public void Initialize(DynamicMessageData messageData, int alignment, OnStatusCallback animationCallback = null)
	{
		m_data = messageData;
		this.alignmentOrder = alignment;
		m_statusCallback = animationCallback;

		// 메시지 내용으로 오브젝트를 구성한다.
		m_messageImage.UIText.text = m_data.message;

		// The callback is stored before this call, so the caller is told about Ready at once.
		SetStatus(DynamicMessageStatus.Ready);
	}


	public UIImageText		m_messageImage;
	/// <summary>
	/// Makes the resize run once per cycle. Only Reset clears it.
	/// </summary>
	bool					m_bResize = false;

	// 애니메이션 제어용 UISpriteAnimator
	public UISpriteAnimator m_animator;
	/// <summary>
	/// The position at the moment a tween starts. The tween lambda reads it every frame as the
	/// fixed starting point.
	/// </summary>
	Vector3 m_tempPosition;

	// 오픈 애니메이션은 현재 자신의 localPosition에서 해당 vector3 만큼 이동한다.
	Vector3 m_openAnimationDistance;
	// 클로즈 애니메이션은 현재 자신의 localPosition에서 해당 vector3 만큼 이동한다.
	Vector3 m_closeAnimationDistance;

	Vector3	m_openAnimationPosition;
	public Vector3 openAnimationPosition {
		get {
			return m_openAnimationPosition;
		}
		set {
			m_openAnimationPosition = value;
		}
	}

	Vector3	m_closeAnimationPosition;
	public Vector3 closeAnimationPosition {
		get {
			return m_closeAnimationPosition;
		}
		set {
			m_closeAnimationPosition = value;
		}
	}

	float	m_openAnimationTime = 0.5f;
	float	m_closeAnimationTime = 0.5f;
	bool	m_useAnimation = false ;
	public bool useAnimation {
		get {
			return m_useAnimation;
		}
	}


	// 현재 Show모드일 때 시간을 체크한다.
	float m_currentTime = 0.0f;

	// 자신을 보여준다.
	public void Show(bool animation = false, Vector3 startPosition = default(Vector3), Vector3 openAnimationDistance = default(Vector3), Vector3 closeAnimationDistance = default(Vector3), Vector3 openAnimationPosition = default(Vector3), Vector3 closeAnimationPosition = default(Vector3))
	{
		// Without animation, the old start and target positions are left as they were.
		if(animation == true)
		{
			// 애니메이션 재생 전에 첫 위치를 조정해준다.
			m_rectTransform.localPosition = startPosition;
			m_openAnimationDistance = openAnimationDistance;
			m_closeAnimationDistance = closeAnimationDistance;
			m_openAnimationPosition = openAnimationPosition;
			m_closeAnimationPosition = closeAnimationPosition;
		}

		// The object is turned on before SetStatus, because a coroutine cannot start on an
		// inactive GameObject.
		this.gameObject.SetActive(true);
		// Must be set before SetStatus(Opening), which reads it to decide whether to start
		// OpenAnimation.
		m_useAnimation = animation;

		SetStatus(DynamicMessageStatus.Opening);
	}

	/// <summary>
	/// Clears the callback, resize flag and timer but not the status or data, so Initialize must
	/// run before reuse.
	/// </summary>
	public void Reset()
	{
		m_statusCallback = null;
		m_bResize = false;
		m_currentTime = 0.0f;
	}


	protected override void OnAwake()
	{
		// m_animator must be assigned in the Inspector, or this line throws.
		m_rectTransform = this.GetComponent<RectTransform>();

		// 애니메이션 흐름을 감지한다.
		m_animator.Callback = OnAnimationEventCallback;
	}


	protected override void OnUpdate()
	{
		switch(m_data.status)
		{
		case DynamicMessageStatus.Ready:
			break;


		case DynamicMessageStatus.Opening:

			// The resize runs on the first Opening frame. When animation is on, it runs after
			// OpenAnimation has already started from SetStatus.
			if(m_bResize == false)
			{
				// 메시지 텍스트를 기준으로 테두리를 리사이징해준다.
				ResizeMesssageImage();
				m_bResize = true;
			}

			// 애니메이션을 안 쓰면 바로 다음 절차로 진행한다.
			if(m_useAnimation == false)
			{
				SetStatus(DynamicMessageStatus.Show);
			}
			break;

		case DynamicMessageStatus.Show:
			
			// showingTime동안 시간을 재서 닫아준다.
			m_currentTime += Time.deltaTime;
			// The check is strict. With showingTime 2, the box closes on the first frame where the
			// total is past 2. While timeScale is 0, deltaTime is 0 and the box never closes.
			if(m_currentTime > m_data.showingTime)
			{
				SetStatus(DynamicMessageStatus.Closing);
			}

			break;

		case DynamicMessageStatus.Closing:
			
			// 애니메이션을 안 쓰면 바로 종료한다.
			if(m_useAnimation == false)
			{
				SetStatus(DynamicMessageStatus.Finish);
			}
			break;

		case DynamicMessageStatus.Finish:
			
			break;

		default:break;
		}
	}


	/// <summary>
	/// The status is stored before the callback, so the callback sees the new state. The callback
	/// also runs before the side effects, so at Finish it runs while the object is still active.
	/// </summary>
	void SetStatus(DynamicMessageStatus status)
	{
		m_data.status = status;

		// status변화에 대한 알림
		if(m_statusCallback != null)
		{
			m_statusCallback(this, m_data.status);
		}

		switch(m_data.status)
		{
		case DynamicMessageStatus.Ready:
			break;

		case DynamicMessageStatus.Opening:
			
			m_currentTime = 0.0f;

			if(m_useAnimation == true)
			{
				OpenAnimation();
			}
			break;

		case DynamicMessageStatus.Show:
			
			m_currentTime = 0.0f;
			break;

		case DynamicMessageStatus.Closing:
			
			m_currentTime = 0.0f;

			if(m_useAnimation == true)
			{
				CloseAnimation();
			}
			break;

		case DynamicMessageStatus.Finish:
			
			// The object is only turned off, so it can be used again through Initialize and Show.
			this.gameObject.SetActive(false);
			break;

		default:break;
		}
	}


	public void ResizeMesssageImage()
	{
		Vector2 size;
		size = new Vector2();
		// Text 300 wide and 40 high gives a 350 by 60 box. A width of 500 gives 550, which is cut
		// to 450. Height has no limit.
		size.x = m_messageImage.UIText.preferredWidth + 50.0f;
		size.y = m_messageImage.UIText.preferredHeight + 20.0f;

		if(size.x > 450.0f)
			size.x = 450.0f;

		m_rectTransform.sizeDelta = size;
	}


	void OpenAnimation()
	{
		m_tempPosition = m_rectTransform.localPosition;

		StartCoroutine(m_animator.ImageAnimation(m_openAnimationTime, 0.0f, 1.0f,
			(data)=>{

				Vector3 pos = m_tempPosition;
				// Goes from the start position toward openAnimationPosition plus the distance. For
				// a start of (0,0,0), a target of (0,100,0), a distance of (0,20,0) and data of
				// 0.5, the result is (0,60,0).
				pos = m_tempPosition + (m_openAnimationPosition - m_tempPosition + m_openAnimationDistance) * data;

				m_rectTransform.localPosition = pos;

				Color color = m_messageImage.UIImage.color;
				// The frame image fades in only to half opacity, while the text reaches full
				// opacity.
				color.a = 0.5f * data;
				m_messageImage.UIImage.color = color;

				color = m_messageImage.UIText.color;
				color.a = 1.0f * data;
				m_messageImage.UIText.color = color;
			}));
	}


	// Close Animation은 현재 자신의 localPosition에서 해당 closePosition 만큼 이동한다.
	void CloseAnimation()
	{
		m_tempPosition = m_rectTransform.localPosition;

		StartCoroutine(m_animator.ImageAnimation(m_closeAnimationTime, 0.0f, 1.0f,
			(data)=>{

				Vector3 pos = m_tempPosition;
				// Uses the same formula as the open tween, starting from wherever the box is now.
				// The image alpha falls from 0.5 and the text alpha from 1, both to 0.
				pos = m_tempPosition + (m_closeAnimationPosition - m_tempPosition + m_closeAnimationDistance) * data;

				m_rectTransform.localPosition = pos;

				Color color = m_messageImage.UIImage.color;
				color.a = 0.5f - 0.5f * data;
				m_messageImage.UIImage.color = color;

				color = m_messageImage.UIText.color;
				color.a = 1.0f - 1.0f * data;
				m_messageImage.UIText.color = color;
			
		}));
	}

	void OnAnimationEventCallback(UISpriteAnimator sender, UISpriteAnimator.EventAnimation eventAnimation)
	{
		switch(eventAnimation)
		{
		case UISpriteAnimator.EventAnimation.AnimationStart:
			
			break;

		case UISpriteAnimator.EventAnimation.AnimationEnd:

			// The end of an animation moves Opening to Show and Closing to Finish. In any other
			// state it is ignored.
			if(m_data.status == DynamicMessageStatus.Opening)
			{
				SetStatus(DynamicMessageStatus.Show);
			}
			else if(m_data.status == DynamicMessageStatus.Closing)
			{
				SetStatus(DynamicMessageStatus.Finish);
			}
			break;

		default:break;
		}
	}

}
