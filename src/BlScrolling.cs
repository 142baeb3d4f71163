using UnityEngine;

public class BlScrolling : MonoBehaviour 
{
	#region Delegate
	public delegate void UpdatePosition(Vector2 deltaPos);
	#endregion

	private Vector2 m_friction = new Vector2 ( 0, 2f );

	private Vector2 m_currentoffsetPosition;
	public Vector2 CurrentOffsetPosition
	{
		get
		{
			return m_currentoffsetPosition;
		}

		set
		{
			m_currentoffsetPosition = value;
		}
	}

	private Vector2 m_endPosition;
	public Vector2 EndPosition 
	{
		get
		{
			return m_endPosition;
		}
		set
		{
			m_endPosition = value;
		}
	}

	private Vector2 m_ScrollScreenSize;
	public Vector2 ScrollScreenSize
	{
		get
		{
			return m_ScrollScreenSize;
		}

		set
		{
			m_ScrollScreenSize = value;
		}
	}

	// 스크롤될때 Elasticity
	private float m_sensitiveScroll = 0.7f;


	// 스와이프 속도.
	private Vector2 m_velocity;

	// 현재 속도
	private Vector2 		m_currentVelocity;

	// pointing 중에 이동하는 거리.
	private Vector3		m_movedOffsetDistance;

	// 마지막 마우스 좌표
	private float 		m_oldTime;
	private Vector3		m_oldMousePos;

	// Boundary에 도달했을 때의 반동성
	private float m_moduleOfElasticity = 2;

	public Vector2 Friction
	{
		get
		{
			return m_friction;
		}

		set
		{
			m_friction = value;
		}
	}


	public float ScrollSensitive
	{
		get
		{
			return m_sensitiveScroll;
		}

		set
		{
			m_sensitiveScroll = value;
		}
	}


	public float BoundaryElasticity
	{
		get
		{
			return m_moduleOfElasticity;
		}

		set
		{
			m_moduleOfElasticity = value;
		}
	}


	private bool m_bBoundary = true;
	public bool EnableBoundary
	{
		get
		{
			return m_bBoundary;
		}

		set
		{
			m_bBoundary = value;
		}
	}

	private bool m_bScrolling = false;

	private UpdatePosition m_updateCallback;
	public UpdatePosition UpdatePositionCallback
	{
		get
		{
			return m_updateCallback;
		}
		set
		{
			m_updateCallback = value;
		}
	}

	// Force scrolling들을 수행하도록 합니다.
	private bool m_bForceScrolling = false;

	// Scrolling 진행방향을 저장합니다.
	private int m_targetDirection;

	// 정해진 위치로 가는게 아니라 목표 위치가 정해진 상태에서 일정 가속도로 스크롤하도록 합니다.
	private Vector2 m_targetOffsetPosition;

	// 고정된 속도로 스크롤합니다.
	private Vector2 m_constVelocity;

	// Force scrolling을 한 경과 시간

	private float m_autoScrollTime;

	/// <summary>
	/// 스크롤 활성화 반응을 수행하도록 합니다.
	/// </summary>
	private bool m_bEnableScrolling = true;
	public bool IsEnable
	{
		get
		{
			return m_bEnableScrolling;
		}

		set
		{
			m_bEnableScrolling = value;
		}
	}


	#region Update Method
	public void OnUpdate ()
	{
		// 경계 영역 밖에서는 바운스 할 수 있도록 합니다. 
		if (!m_bBoundary)
			return;

		if (!m_bScrolling) 
		{
			// InputAction 영역
			if (float.IsInfinity (m_currentVelocity.y) || float.IsNaN (m_currentVelocity.y)) 
			{
				m_currentVelocity.y = 0;
			}

			// 강제 이동 메소드입니다. 강제 이동을 수행하면, 강제 스와이프는 그대로 진행이 되지만 그 속도는 최대로 하되 최후에는 destination에 위치하도록 합니다.
			if (m_bForceScrolling) 
			{
				// ContentOffset에 도달하면
				if ((int)Mathf.Sign (m_targetOffsetPosition.y - m_currentoffsetPosition.y) != m_targetDirection
					|| Mathf.Abs (m_currentVelocity.y) < 10) 
				{
					// 스와이프가 끝났다.
					m_currentVelocity.y = 0;
					m_bForceScrolling = false;
					m_bEnableScrolling = true;
				} 
				else 
				{
					// 스와이프해라.
					m_currentVelocity = m_constVelocity;
				}
			}

			if (Mathf.Abs (m_currentVelocity.y) > 0) 
			{
				Decelerate (100.0f);
				m_updateCallback (m_currentVelocity * Time.deltaTime);
			}

			if (m_currentoffsetPosition.y < 0) 
			{
				// Begin
				AdjustCurrentVelocityForBounce (0f, 0.1f, Time.deltaTime);
			} 
			else if (m_currentoffsetPosition.y > m_endPosition.y) 
			{
				// End
				AdjustCurrentVelocityForBounce (m_endPosition.y, 0.1f, Time.deltaTime);
			}
		}
	}


	/// <summary>
	/// Adjusts the position soft if outBound.
	/// </summary>
	/// <param name="destination">Destination.</param>
	/// <param name="smoothTime">Smooth time.</param>
	/// <param name="deltaTime">Delta time.</param>
	private void AdjustCurrentVelocityForBounce(float destination, float smoothTime, float deltaTime) 
	{
		float velocity = m_currentVelocity.y;
		Mathf.SmoothDamp ( m_currentoffsetPosition.y, destination, ref velocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
		m_currentVelocity.y = velocity;
	}

	/// <summary>
	/// Decelerate the specified accel.
	/// </summary>
	/// <param name="accel">Accel.</param>
	private void Decelerate(float accel)
	{
		// 이건 균일가속운동이네... 아니면 등속운동인데...
		m_autoScrollTime += Time.deltaTime;
		float sign = Mathf.Sign (m_currentVelocity.y);
		m_currentVelocity.y -= sign * accel * m_autoScrollTime;
		if (sign * Mathf.Sign (m_currentVelocity.y) < 0) 
		{
			m_currentVelocity.y = 0;
			m_bForceScrolling = false;
			m_bEnableScrolling = true;
		}

	}

	/// <summary>
	/// 강제적으로 오프셋 포지션으로 이동시키도록 합니다.
	/// </summary>
	/// <param name="offsetPosition">Offset position.</param>
	public void SetForceOffsetPosition (Vector2 offsetPosition)
	{
		Vector2 delta = offsetPosition - m_currentoffsetPosition;
		m_updateCallback (delta);
	}

	/// <summary>
	/// 강제적으로 destOffsetPos로 속도 velocityMultiply * velocity 속도로 이동시키도록 합니다. 이동시키는 도중에 사용자의 입력으로 방향이 바뀔 텐데
	/// 그것을 감지하여 나아가는 방향이 바뀔 경우 속도를 OldVelocity로 만들도록 합니다.
	/// </summary>
	/// <param name="destOffsetPos">Destination of offsetPos.</param>
	/// <param name="velocityMultiply">The multiply of velocity.</param>
	public void SetForceScrolling( Vector2 destOffsetPos, float velocityMultiply = 1.0f )
	{
		// 방향과 속력만 존재하는 방식으로 합시다..... m_oldDraggingDelta의 정보는 사용하지 말자.
		m_bEnableScrolling = false;
		m_bForceScrolling = true;
		m_bScrolling = false;
		m_autoScrollTime = 0;
		m_targetOffsetPosition = destOffsetPos;
		m_constVelocity = (this.m_targetOffsetPosition - m_currentoffsetPosition) * velocityMultiply;

		// 현재 속도와 기본 속도가 방향이 다를 경우를 생각해서 다른 경우에 대한 target direction을 만들도록 한다.
		m_currentVelocity = m_constVelocity;
		m_targetDirection = (int)Mathf.Sign (m_constVelocity.y);
	}
	#endregion

	#region PointAction
	public void OnPointDown()
	{
		// in case of to air-controlling mode or editing
		if (!m_bEnableScrolling)
			return;

		m_oldMousePos = Input.mousePosition;
		m_currentVelocity = Vector2.zero;
		m_velocity = Vector2.zero;
		m_bScrolling = true;
	}

	public void OnPointDrag() 
	{
		if (!m_bEnableScrolling)
			return;
		
		// 스와이프로 
		var currentMousePos = Input.mousePosition;
		var movedOffsetDistance = currentMousePos - m_oldMousePos;
		m_oldMousePos = currentMousePos;
		movedOffsetDistance *= m_sensitiveScroll;
		m_movedOffsetDistance = movedOffsetDistance;

		//Elasticity for Scrolling Movement 
		if (m_currentoffsetPosition.y < 0 || m_currentoffsetPosition.y > m_endPosition.y ) 
		{
			var pointDest = m_currentoffsetPosition.y < 0 ? Vector2.zero : m_endPosition;
			movedOffsetDistance.y  -= movedOffsetDistance.y * Mathf.Abs ( m_currentoffsetPosition.y - pointDest.y ) / (m_ScrollScreenSize.y * 0.2f ) ;
		}

		m_updateCallback((Vector2)movedOffsetDistance);
		m_oldTime = Time.time;
		m_bScrolling = true;
	}

	public void OnPointBeginDrag() 
	{
		if (!m_bEnableScrolling)
			return;

		m_oldMousePos = Input.mousePosition;
	}

	public void OnPointEndDrag() 
	{
		if (!m_bEnableScrolling)
			return;

		// 속도 계산. 스와이프 한 시간이 짧을수록 속도감이 올라가도록 해야함. 그니까 돌리면서 계속 플로팅 해줘야함.
		float nowTime = Time.time;
		var deltaTime = nowTime - m_oldTime;
		m_velocity = (Vector2)(m_movedOffsetDistance / deltaTime * m_sensitiveScroll);
		m_currentVelocity = m_velocity * 0.5f;
		m_autoScrollTime = 0;

		// 이상 끝.
		m_bScrolling = false;
	}
	#endregion
}
