/// <summary>
/// Animates a collectible coin as a timed state machine and, when its flight ends, credits its
/// Amount to the on-screen counter that matches coinType. Each frame OnUpdate adds the frame time
/// to runningTime and calls the update for the current state. Each state update scales runningTime
/// against a duration, mostly from the child DynamicCoinScript, and calls State(newState) when that
/// duration is used up; State(newState) does the entry setup and zeroes runningTime. Appear and Pop
/// lead to Idle, Idle leads to MoveToUI, and MoveToUI raises ArrivedAtUI then ReleaseMe to any
/// subscribers and returns the object to the memory pool. A pooled object is reset through
/// AwakeFromGameObjectMemoryPool, which puts off OnStart until the next update.
/// </summary>
public class DynamicCoinController : BlMonoBehaviourObject, BlGameObjectMemoryPoolInterface
{
	public enum Event
	{
		ArrivedAtUI,
		ReleaseMe
	}
	
	public enum CoinType
	{
		Enzyme		= 0x00,
		Gold		= 0x01,
		Crystal		= 0x02
	}
	
	public delegate void EventHandler(DynamicCoinController sender, Event dynamicCoinControllerEvent);
	
	public enum _State
	{
		Pop			= 0x00,
		Appear		= 0x01,
		Idle		= 0x02,
		MoveToUI	= 0x03
	}
	
	//==========//
	// variable //
	//==========//
	
	//===========//
	// Delegator //
	//===========//
	#region Delegator
	public event EventHandler Delegator;
	#endregion
	
	//==========//
	// property //
	//==========//
	#region Property
	public System.Double Amount { get; set; }
	public UnityEngine.SpriteRenderer spriteRenderer { get; private set; }
	#endregion
	
	// Member Variables
	DynamicCoinScript			script;
	/// <summary>
	/// Current phase; change it through State(newState) so that entry setup runs and runningTime is
	/// zeroed.
	/// </summary>
	_State						state;
	/// <summary>
	/// Seconds spent in the current state; OnUpdate adds the frame time before dispatching, so a
	/// state's first update already counts one frame.
	/// </summary>
	float						runningTime;
	UnityEngine.ParticleSystem	tailParticleSystem;
	
	public UI_CoinController uiCoinController;
	public UI_GoldController uiGoldController;
	public UI_CrystalController uiCrystalController;
	
	public UnityEngine.Vector2		popVelocity;
	
	/// <summary>
	/// Seconds the Pop phase lasts; alpha goes from 0 to 1 and scale from 1.5 to 1.0 over this
	/// time.
	/// </summary>
	private float					popTime				= 0.5f;
	
	private BlBezierCurve			bezierCurve;
	
	/// <summary>
	/// Multiplies every scale this class sets, so coins of any base size play the same animation.
	/// </summary>
	public float					relativeScale		= 1.0f;
	
	public	CoinType				coinType;
	
	public UnityEngine.Sprite		sprite;
	
	#region Cocos2D Cycle
	/// <summary>
	/// Set when the object comes back from the pool so that the next OnUpdate reruns OnStart before
	/// animating.
	/// </summary>
	bool	bAwakeFromGameObjectMemoryPool;
	
	/// <summary>
	/// Caches child components that later states use with no null checks.
	/// </summary>
	protected override void OnAwake()
	{
		state = _State.Appear;
		
		script				= GetComponentInChildren<DynamicCoinScript>();
		tailParticleSystem	= GetComponentInChildren<UnityEngine.ParticleSystem>();
		
		spriteRenderer = GetComponentInChildren<UnityEngine.SpriteRenderer>();
	}
	
	/// <summary>
	/// Stops the tail's own emission, so tail particles come only from the explicit Emit calls
	/// during MoveToUI.
	/// </summary>
	protected override void OnStart()
	{
		runningTime = 0.0f;
		
		tailParticleSystem.Stop();
		tailParticleSystem.enableEmission = false;
		
		enabled = true;
	}
	
	public void AwakeFromGameObjectMemoryPool()
	{
		bAwakeFromGameObjectMemoryPool = true;
		
		runningTime = 0.0f;
		
		state = _State.Appear;
	}
	
	protected override void OnUpdate()
	{
		if(bAwakeFromGameObjectMemoryPool)
		{
			bAwakeFromGameObjectMemoryPool = false;
			
			OnStart();
		}
		
		runningTime += UnityEngine.Time.deltaTime;
		
		switch(State())
		{		
		case _State.Pop:			State_Pop_Update();			break;
		case _State.Appear:			State_Appear_Update();		break;
		case _State.Idle:			State_Idle_Update();		break;
		case _State.MoveToUI:		State_MoveToUI_Update();	break;
		}
	}
	#endregion Cocos2D Cycle	
	
	public _State State()
	{
		return state;
	}
	
	/// <summary>
	/// Does nothing if the coin is already flying. It clears the pending pool flag so that the next
	/// OnUpdate does not rerun OnStart and restart timing mid-flight.
	/// </summary>
	public void MoveToUIImmediately()
	{
		if(State() != _State.MoveToUI)
		{
			bAwakeFromGameObjectMemoryPool = false;
		
			OnStart();
			
			State(_State.MoveToUI);
		}
	}
	
	/// <summary>
	/// Runs entry setup for newState, then zeroes runningTime and stores the state. Callers that
	/// set color or scale after this call override that setup, as the Pop and Appear updates do.
	/// </summary>
	public void State(_State newState)
	{
		switch(newState)
		{
		case _State.Pop:
			// A random x in [-2, 2] spreads the coin sideways, and a random y in [2, 4] launches
			// it upward before gravity in State_Pop_Update pulls it down.
			popVelocity			= BlVector2Helper.Create( UnityEngine.Random.Range(-2.0f, 2.0f), UnityEngine.Random.Range(2.0f, 4.0f) );
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1, 0);
			
			spriteRenderer.sortingLayerName = "Coin Effect";
			
			break;
			
		case _State.Appear:
			transform.localScale = BlVector2Helper.Create(1.5f, 1.5f) * relativeScale;
			transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, -30);
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1, 0);
			
			break;
			
		case _State.Idle:
			// Moves the coin back to the sorting layer held by the pool manager.
			spriteRenderer.sortingLayerName = BlSingleton<DynamicCoinMemoryPoolManager>.Instance.originalLayerName;
			
			break;
			
		case _State.MoveToUI:
			spriteRenderer.sortingLayerName = "Coin Effect";
			
			UnityEngine.Transform destinationTransform = null;
			
			// Only the controller that matches coinType is read, so only that one has to be
			// assigned.
			switch(coinType)
			{
			case CoinType.Enzyme:
				destinationTransform = uiCoinController.transform;
				break;
				
			case CoinType.Gold:
				destinationTransform = uiGoldController.transform;
				break;
				
			case CoinType.Crystal:
				destinationTransform = uiCrystalController.transform;
				break;
			}
			
			// bezier curve
			UnityEngine.Vector3 leftTop = transform.position.Clone();
			
			UnityEngine.Vector3 rightTop = transform.position.Clone();
			
			// Endpoint: the UI element's position shifted by (-10, 10), converted to world space,
			// then moved right and down by the half-size of its Image sprite.
			UnityEngine.Vector3 rightBottom = destinationTransform.position.Move(-10, 10, 0).ToVector2()
				.ToWorldCoordinatePosition();
			rightBottom.x += destinationTransform.GetComponent<UnityEngine.UI.Image>().sprite.bounds.extents.x;
			rightBottom.y -= destinationTransform.GetComponent<UnityEngine.UI.Image>().sprite.bounds.extents.y;
			
			// leftTop
			leftTop.x = UnityEngine.Random.Range(
				BlVector2Helper.Create(0, 0).ToWorldCoordinatePosition().x, 
				BlVector2Helper.Create(BlDeviceInfo.ScreenRectWorldCoordinate().size.x, 0).x);
			
			// The first control point sits at the barricade's top height with a random x, which
			// bends the path before it heads to the UI.
			leftTop.y = TZSceneHelper.Scene().backgroundManager.currentBackgroundController.barricadeController.topPosition;
			
			// rightTop
			rightTop.x = UnityEngine.Random.Range(
				BlVector2Helper.Create(0, 0).ToWorldCoordinatePosition().x, 
				BlVector2Helper.Create(BlDeviceInfo.ScreenRectWorldCoordinate().size.x, 0).x);
			
			rightTop.y = 0.0f;
			
			bezierCurve = new BlBezierCurve(
				transform.position, 
				leftTop, 
				rightTop, 
				rightBottom);
			
			transform.localScale = BlVector3Helper.Create(0.7f, 0.7f, 1.0f) * relativeScale;
			
			break;
		}
		
		// Zeroed after setup so each state's duration is measured from the moment it is entered.
		runningTime = 0.0f;
		
		state = newState;
	}
	
	private void State_Pop_Update()
	{
		if(runningTime >= popTime)
		{
			State(_State.Idle);
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1);
			transform.localScale = BlVector2Helper.Create(0.5f, 0.5f) * relativeScale;
		}
		else
		{
			float normalizedTime = runningTime / popTime;
			
			// Gravity is 15 units per second squared; a y velocity of 3 reaches 3 - 15 × 0.2 = 0
			// after 0.2 s, so the coin peaks and then falls.
			popVelocity += BlVector2Helper.Create(0, -15.0f) * UnityEngine.Time.deltaTime;
			
			transform.position = transform.position.Move(
				popVelocity.x * UnityEngine.Time.deltaTime, 
				popVelocity.y * UnityEngine.Time.deltaTime, 
				0
			);
			
			transform.localScale = BlVector2Helper.Create(
				1.5f - normalizedTime * 1.0f, 
				1.5f - normalizedTime * 1.0f) * relativeScale;
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1, normalizedTime);
		}
	}
	
	private void State_Appear_Update()
	{
		if(runningTime >= script.appearTime)
		{
			State(_State.Idle);
			
			transform.localScale = BlVector3Helper.Create(1.0f, 1.0f, 1.0f) * relativeScale;
			transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1);
		}
		else
		{
			// With appearTime 0.5 at runningTime 0.25, normalizedTime is 0.5, giving scale 1.25,
			// rotation -15 degrees and alpha 0.5.
			float normalizedTime = runningTime / script.appearTime;
			
			transform.localScale = BlVector3Helper.Create(
				1.5f - normalizedTime * 0.5f, 
				1.5f - normalizedTime * 0.5f, 
				1.0f) * relativeScale;
			
			transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, -30 + 30.0f * normalizedTime);
			
			spriteRenderer.color = BlColorHelper.Create(1, 1, 1, normalizedTime);
		}
	}
	
	private void State_Idle_Update()
	{
		// After idleTime the coin starts its flight to the UI.
		if(runningTime >= script.idleTime)
		{
			State(_State.MoveToUI);
		}
		else
		{
			float normalizedTime = runningTime % 2;
			if(normalizedTime >= 1.0f) { normalizedTime = 1.0f - (normalizedTime - 1.0f); }
		
			normalizedTime = 0.5f;
			
			transform.localScale = BlVector3Helper.Create(normalizedTime, normalizedTime, 1.0f) * relativeScale;
		}
	}
	
	private void State_MoveToUI_Update()
	{
		// On arrival the Amount is added to the counter for coinType, and only after that are the
		// events raised.
		if(runningTime >= script.flyingTime)
		{
			switch(coinType)
			{
			case CoinType.Enzyme:
				uiCoinController.Add(Amount);
				break;
			
			case CoinType.Gold:
				uiGoldController.Add(Amount);
				break;
				
			case CoinType.Crystal:
				uiCrystalController.Add(Amount);
				break;
			}
			
			if(Delegator != null)
			{
				Delegator(this, Event.ArrivedAtUI);
				
				Delegator(this, Event.ReleaseMe);
			}
			
			// The object goes back to the pool whether or not any subscriber handles ReleaseMe.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameObject);
		}
		else
		{
			UnityEngine.Vector3 prevPosition = transform.position;
			
			transform.position = bezierCurve.Position(script.flyingTime, runningTime);
			
			// Scale grows from 0.5 to 1.0 times relativeScale over the flight; with flyingTime 5,
			// at 2.5 s it is 0.75.
			transform.localScale = BlVector3Helper.Create(
					0.5f + runningTime / script.flyingTime * 0.5f, 
					0.5f + runningTime / script.flyingTime * 0.5f, 
					1.0f) * relativeScale;
			
			// tail
			if(tailParticleSystem.particleCount < 10)
			{
				// Points opposite to this frame's movement with length 0.1, and each axis is then
				// jittered by 0.5 to 1.5 so trail particles drift behind the coin.
				UnityEngine.Vector3 tailVelocity = (prevPosition - transform.position).normalized;
				tailVelocity *= 0.1f;
				tailVelocity.x *= UnityEngine.Random.Range(0.5f, 1.5f);
				tailVelocity.y *= UnityEngine.Random.Range(0.5f, 1.5f);
				
				tailParticleSystem.Emit(transform.position, tailVelocity, 0.5f, 0.5f, BlColorHelper.Create(1, 1, 1, 0.5f));
			}
		}
	}
}
