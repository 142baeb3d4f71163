using UnityEngine;
using System.IO;

/// <summary>
/// 자동 공격이 되는 관련 작업을 할 수 있다.
/// 
/// 주 업무 :
/// 1. 조준
/// 2. 공격
/// 3. 리로드
/// 
/// 참고 :
/// - 오브젝트 관리는 생성하는 쪽에서 수행한다. 책임 분할
/// </summary>
public class HeroController : BlMonoBehaviourObject, BlMemoryStreamHandler
{
	public HeroManager heroManager;
	private ZombieManager zombieManager;

	/// <summary>
	/// animation 넣는 오브젝트. 이것을 활용해 look at 추적시 z축 회전을 시키지 않도록 한다.
	/// </summary>
	[HideInInspector]
	public Transform modelTransform;

	/// <summary>
	/// 가시화 좌표 계산을 위한 카메라
	/// </summary>
	[HideInInspector]
	public Camera heroCamera;

	/// <summary>
	/// 3.6 -> 4.1 demand
	/// 이 플래그는 JASON(기관총)에게 true다.
	/// </summary>
	private bool applyImmediateAttack = false;

	/// <summary>
	/// 탄창 없음
	/// </summary>
	private bool infinityBullet = false;

	/// <summary>
	/// ScenePlay - Hero shadow
	/// </summary>
	public GameObject shadowObject;

	/// <summary>
	/// 열거자 참고
	/// </summary>
	public HeroScriptData scriptData
	{
		get; set;
	}

	/// <summary>
	/// 히어로 무기 컨트롤러
	/// </summary>
	public WeaponNewController weaponNew {
		get; private set;
	}

	/// <summary>
	/// 간단한 애니매이션 업데이트를 위함
	/// </summary>
	private Animator animator;

	/// <summary>
	/// 자동 공격 유효 여부
	/// </summary>
	private bool weaponInfo_autoAttackValid = true;

	/// <summary>
	/// 현재 공격 사이클에서 사격 여부
	/// </summary>
	public bool firedInCurrentAnimation = false;
	
	/// <summary>
	/// 현재 공격 사이클에서 사격 여부
	/// </summary>
	private bool weaponInfo_firedInCurrentCycle = false;

	/// <summary>
	/// 일반 테이블 구조 남은 연사 시간. 0보다 크면 연사임. 몇초간 지속하는지 여부를 가짐
	/// 
	/// 초기화는 타이머 업데이트 직후 수행해준다.
	/// </summary>
	private float weaponInfo_remainingTappingTimeDuration = 0f;

	/// <summary>
	/// 무기의 대기 시간이며 초기화하면 송신 가능
	/// </summary>
	private float weaponInfo_remainingNextAutoAttackTime = 0f;

	/// <summary>
	/// 연사 조건이면 false, 자동 공격 조건이면 true, 동시에는 안 된다.
	/// </summary>
	private bool weaponInfo_bAutoAttackByTapping = false;

	/// <summary>
	/// 초기화하면 maximum 이벤트 받는다.
	/// </summary>
	private WeaponNewControllerAttackInfo.Source weaponInfo_attackSource;

	/// <summary>
	/// 첫 연사 타격 delay
	/// </summary>
	private float weaponInfo_remainingFirstTappingAttackTime = 0f;

	/// <summary>
	/// 리로딩 플레이 시간
	/// </summary>
	private float weaponInfo_weaponReloadingPlayTime = 0f;

	/// <summary>
	/// 리로딩 플레이 시간 전체 시간
	/// </summary>
	private float weaponInfo_weaponReloadingPlayTimeTotal = 0f;

	/// <summary>
	/// 초기화 완료 여부
	/// </summary>
	public bool initialized;

	private HeroSkill _skill = null;

	public HeroSkill skill {
		get {
			if (_skill == null) {
				InitSkillSet ();
			}
			return _skill;
		}
	}

	protected override void OnAwake ()
	{
		modelTransform = transform.FindChild ("_3DData").GetComponent<Transform> ();
		heroCamera = GameObject.FindWithTag("HeroCamera").GetComponent<Camera> ();

		weaponNew = null;
	}
	
	// Use this for initialization
	protected override void OnStart ()
	{
		initialized = true;
		scriptData.definitionRecord = BlSingleton<HeroDataTableDefinition>.Instance.Get(scriptData.identifier);

		if(scriptData.identifier == HeroScriptData.Identifier.Jason) {
			applyImmediateAttack = true;
			infinityBullet = true;
			weaponInfo_autoAttackValid = false;
		}

		if(scriptData.identifier == HeroScriptData.Identifier.Kurt) {
			infinityBullet = true;
		}

		heroManager = TZSceneHelper.Scene ().HeroManager_Get ();
		zombieManager = TZSceneHelper.Scene().zombieManager;

		animator = GetComponentInChildren<Animator> ();

		Weapon_ResetTriggerTime ();
		WeaponPrepare ();

		animator.Play ("idle");
		animator.speed = 1f;

		if (_skill == null) {
			InitSkillSet ();
		}
	}

  protected override void OnUpdatePause ()
	{
    if(_skill != null) {
      _skill.OnUpdatePause();
    }
  }

  protected override void OnUpdateResume ()
	{
    if(_skill != null) {
      _skill.OnUpdateResume();
    }
  }

  public void Prepare()
  {
    weaponNew.firing = false;
    weaponNew.StopTappingAttack();
    weaponNew.ReturnEffect();
  }

	/// <summary>
	/// 지금 히어로로 웨폰 준비. 추후 무기 선택할 수 있도록 OOP 원리에 맞춰 개선하자.
	/// 
	/// 주의 : 히어로 설정 선결 필수
	/// </summary>
	private void WeaponPrepare ()
	{
		switch(scriptData.identifier) {
		case HeroScriptData.Identifier.Jason:
			weaponNew = WeaponNewController.Generate<WeaponNewMachinegunController>(this, zombieManager);

			// 제이슨은 자동 공격하지 않음
			applyAutoAttack = false;

			break;
		case HeroScriptData.Identifier.Amy:
			weaponNew = WeaponNewController.Generate<WeaponNewSniperRifle>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Kurt:
			weaponNew = WeaponNewController.Generate<WeaponNewCrossbowController>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Ed:
			weaponNew = WeaponNewController.Generate<WeaponNewFlameThrowerControllerNew>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Larry:
			weaponNew = WeaponNewController.Generate<WeaponNewGatlingController>(this, zombieManager);
			break;
		default:
			break;
		}

		weaponNew.numberPanelColorArray = heroManager.weaponDamageNumberColorList;
		weaponNew.BulletReload ();
	}

	/// <summary>
	/// 스킬 셋팅
	/// </summary>
	private void InitSkillSet() {
		switch(scriptData.identifier) {
		case HeroScriptData.Identifier.Jason:
			_skill = new HeroSkillTypeAttackAllTargetsInScreen();
			break;
		case HeroScriptData.Identifier.Amy:
			_skill = new HeroSkillTypeIncreaseHeroAttackDamageMultiplier();
			break;
		case HeroScriptData.Identifier.Kurt:
			_skill = new HeroSkillTypeIncreaseHeroCriticalChance();
			break;
		case HeroScriptData.Identifier.Ed:
			_skill = new HeroSkillTypeIncreaseHeroPenetrationChance();
			break;
		case HeroScriptData.Identifier.Larry:
			_skill = new HeroSkillTypeGenerateEnzymeObject();
			break;
		default:
			break;
		}
		
		_skill.Initialize (this);

    if(UpdateValid() == false) {
      _skill.OnUpdatePause();
    }
	}

	/// <summary>
	/// 상태
	/// 
  /// - Standby : 대기
  ///
  /// - Attack_ShowAnimation : 공격 사이클 1회 간 공격
  ///
	/// - ReloadBullet : 리로드
	/// </summary>
	public enum _State {
		Standby,
		Attack_ShowAnimation,
		ReloadBullet
	}
	
	private _State _state;

	public _State State {
		set {
			_state = value;
		}

		get {
			return _state;
		}
	}

  /// <summary>
  /// 자동 공격 여부, Attackers at Down Layer Cell 이벤트 받을 때만 갱신
  /// </summary>
  public bool applyAutoAttack = true;

  /// <summary>
  /// 유저 터치 문제 처리
  /// 매 프레임마다 호출된다.
  /// 
  /// - tapAttackTimeDuration : 탭 공격 유지 시간, 유저가 터치 공격한 유지 시간임. 입력장치 구조에 따라 탭 유지 시간 전달.
  /// 
  /// - 참고 :
  /// 자동 공격은 매번 발생하지 않으므로, (탭 입력신호에 하나씩 대응하는 형태가 아니라, 일시적인 기간임) 
  /// 일시적, 영구적 변수 선언해서 입력장치의 Update변수 선언하고 Updatelike 하게 따로 코슬에서 호출해줘야 한다.
  /// 
  /// 1. 위치에서의 일시적인 자동 공격(탭 유지 시간 적용 등) true/false
  /// => 탭 유지 시간 계산. 
  ///
  /// 2. 일반적인 자동 공격 true/false
  /// => set 1회, 안 바뀜
  /// </summary>
  public void Weapon_ProcessUserInput (float tapAttackTimeDuration)
  {
    if(initialized == false) {
      return;
    }

    if (State == _State.ReloadBullet) {
			return;
		}
    
    if(applyImmediateAttack == true) {
      weaponInfo_remainingTappingTimeDuration = 0f;

      weaponInfo_bAutoAttackByTapping = true;
      weaponInfo_remainingNextAutoAttackTime = 0.00001f;
    }

		// the case for set the instance new
		else if (weaponInfo_bAutoAttackByTapping == false
			&& weaponInfo_remainingTappingTimeDuration <= 0f) {
      weaponNew.PlayReadySound ();

			// 사운드 먼저 플레이(1틱 딜레이가) 있끼 뗴문에, 타이머는 그 뒤에 동작시킴
			weaponInfo_remainingFirstTappingAttackTime = scriptData.definitionRecord.delayTimeForFirstTappingAttack;

			weaponInfo_remainingTappingTimeDuration = tapAttackTimeDuration;

      switch(scriptData.identifier) {
      case HeroScriptData.Identifier.Ed:

        if(weaponNew.firing == false) {
          // 불꽃 끝
          // 아직 연사가 닿아 있을 때만 발사하면 됨. 그렇ㄸ치 않치면 기존 연사가 무효된후에 사운드가 다르게 발사됨
          break;
        }
				else if (State == _State.Attack_ShowAnimation) {
					weaponInfo_bAutoAttackByTapping = true;
  			}
        break;
        default:
          weaponInfo_bAutoAttackByTapping = true;
          break;
      }
    }

    // the case for extend tap attack duration continuously
		else {
			weaponInfo_remainingTappingTimeDuration = tapAttackTimeDuration;
		}
	}

	/// <summary>
	/// 각종 연사/공격 딜레이 관책하기 위한 것
	/// </summary>
	private void Weapon_UpdateTriggerTime() {
		if (weaponInfo_remainingTappingTimeDuration > 0f) {
			weaponInfo_remainingTappingTimeDuration -= Time.fixedDeltaTime;

			if(weaponInfo_remainingTappingTimeDuration <= 0f) {
        // 루핑 사운드 정지
        weaponNew.StopTappingAttack();
        weaponNew.StopTappingAttackLoopingBackground();
			}
		}
		
		if (weaponInfo_remainingFirstTappingAttackTime > 0f) {
			weaponInfo_remainingFirstTappingAttackTime -= Time.fixedDeltaTime;
    } else {
      if(weaponInfo_autoAttackValid == true) {
        weaponInfo_bAutoAttackByTapping = false;
      }
		}

		if (weaponInfo_remainingNextAutoAttackTime > 0f) {
			weaponInfo_remainingNextAutoAttackTime -= Time.fixedDeltaTime;
		}
	}
	
	private void Weapon_ResetTriggerTime() {
		// 자연 보정식
		var overflow = weaponInfo_remainingNextAutoAttackTime;
		
		if (weaponInfo_remainingTappingTimeDuration > 0f) {
			weaponInfo_remainingNextAutoAttackTime = scriptData.definitionRecord.attackIntervalTapping;
		}else {
			weaponInfo_remainingNextAutoAttackTime = scriptData.definitionRecord.attackIntervalAutoFire;
		}
		
		// 자연 보정식 - 오버플로된 부분 + 
		if(overflow < 0f && overflow > -1f) {
			overflow *= -1f;
			if(weaponInfo_remainingNextAutoAttackTime > overflow) {
				weaponInfo_remainingNextAutoAttackTime -= overflow;
			}else {
				weaponInfo_remainingNextAutoAttackTime = 0.000001f;
			}
		}
	}

	/// <summary>
	/// 자동 공격 유효에 우선하여 현재 공격이 가능한가?
	/// </summary>
	private bool Weapon_CheckNextAttack ()
	{
    // 자동 공격 무효이면 수동 터치 유효할 때만 처리
    if(weaponInfo_autoAttackValid == false) {
      if(weaponInfo_bAutoAttackByTapping == true) {
        return true;
      } else {
        return false;
      }
    }

    // 자동 공격인 경우 쿨타임 체크
		if (weaponInfo_remainingNextAutoAttackTime > 0f) {
			return false;
		}

    // 연사인 경우 조건 체크
		if(weaponInfo_bAutoAttackByTapping &&
			weaponInfo_remainingFirstTappingAttackTime > 0f) {
			return false;
		}

    // 기타 공격 조건 통과함
		return true;
	}
	
	private void Weapon_UpdateAttackSource() {
		
		if(weaponInfo_remainingTappingTimeDuration > 0f || applyImmediateAttack) {
			weaponInfo_attackSource = WeaponNewControllerAttackInfo.Source.Tapping;
		}else {
			weaponInfo_attackSource = WeaponNewControllerAttackInfo.Source.Auto;
		}
	}
	
	/// <summary>
	/// 애니메이션 개시
	/// </summary>
	private void Weapon_Attack ()
	{
    // 타겟 획득
    if(Weapon_Target() == null && applyImmediateAttack == false) {
      if(weaponInfo_autoAttackValid == false) {
        weaponInfo_bAutoAttackByTapping = false;
      }
      return;
    }

		// 어택 소스 처리
		Weapon_UpdateAttackSource ();

		weaponInfo_firedInCurrentCycle = false;

		animator.Play ("Take 001", 0, 0f);
		animator.speed = 1f;
		
		State = _State.Attack_ShowAnimation;
    
    // 상태 업데이트
    if(weaponInfo_autoAttackValid == false) {
      weaponInfo_bAutoAttackByTapping = false;
    }
	}

  /// <summary>
  /// 가장 가까운 거리의 좀비(적)를 찾음.
  /// 
  /// - 히어로끼리 적 중복 여부는?
  ///   - 사거리 적용
  ///   - 2~7줄 가운데, 맨 옆 두 커럼에서 발사 가능하고, 4, 6, 8줄에서만 커럼 2 안의 적을 찾아갈 수 있게 할까?
  /// </summary>
	private ZombieController Weapon_Target ()
	{
    return weaponNew.NextTarget();
  }
	
	private void Weapon_Fire ()
	{
		var zController = Weapon_Target ();
    
    weaponInfo_firedInCurrentCycle = true;

    if(zController != null) {
      // 발사 사운드
      weaponNew.StopReadySound();

      weaponNew.Fire(weaponInfo_attackSource, zController);

      // 루핑 사운드
      weaponNew.PlayTappingAttackLoopingBackground();

    }else if(zController == null && applyImmediateAttack) {
      // 제이슨 난사 작업

      Vector2 x = BlVector2Helper.Create(Random.Range(0.1f, 0.6f), 0f);
      LookAt(Vector2.up + x);
      weaponNew.StopReadySound();

      Vector2 destinationPosition = modelTransform.position;
      destinationPosition.y += BlScreenCoordinate2D.RectWorldCoordinate().Top() * 1.3f;
      weaponNew.FireNullTarget(destinationPosition);
    }else{
      weaponNew.StopTappingSound();
    }
	}
	
	private bool Weapon_FiredInCurrentCycle ()
	{
		return weaponInfo_firedInCurrentCycle;
	}
	
	private bool Weapon_FirePossibleInCurrentCycle ()
	{
		return true;
	}
	
	private bool Weapon_CheckOutOfAmmo ()
	{
		if (!infinityBullet &&
			weaponNew.remainingBulletCount <= 0)
			return true;
		else
			return false;
	}
	
	private void Weapon_Reload ()
	{
    float animatorSpeed = 1f;

    weaponNew.BulletReload ();
		
		animator.Play ("reload", 0, 0f);
		State = _State.ReloadBullet;

		weaponInfo_weaponReloadingPlayTime = 0f;
    weaponInfo_weaponReloadingPlayTimeTotal = scriptData.definitionRecord.reloadingTime;

    if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime) == true) {
      weaponInfo_weaponReloadingPlayTimeTotal *= (float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
      animatorSpeed = 1f / ((float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime));
    }

    animator.speed = animatorSpeed;
	}
	
	private void Weapon_Release ()
	{
		animator.Play ("idle", 0, 0f);
    animator.speed = 1f;
		State = _State.Standby;
	}

	#region Weapon Aiming&Shooting&Reloading

	protected override void OnFixedUpdate ()
	{
		Weapon_UpdateTriggerTime ();
		
		switch (_state) {
		case _State.Standby:
			if (Weapon_CheckNextAttack ()) {
				Weapon_Attack ();
				Weapon_ResetTriggerTime();
      }

      break;
		case _State.Attack_ShowAnimation:
      if(Weapon_FiredInCurrentCycle() == false &&
        Weapon_FirePossibleInCurrentCycle() == true) {
        Weapon_Fire();
        
        // 3.6 demand : jason으로 PSR 반영 교체시에 즉시 발사-_-
        if(applyImmediateAttack == true && Weapon_CheckNextAttack ()) {
          Weapon_Attack ();
          Weapon_ResetTriggerTime ();
        }
			}
			else if(Weapon_FiredInCurrentCycle() == false &&
				Weapon_CheckNextAttack())
			{
				// (1) PSR 갯수에 비해 공격 주기가 빠름
				// (2) 단발형(sr)
				Weapon_Fire();
				Weapon_Attack ();
				Weapon_ResetTriggerTime ();
			} else if (Weapon_FiredInCurrentCycle() == true &&
				Weapon_CheckOutOfAmmo () == false &&
				Weapon_CheckNextAttack()) {
				Weapon_Attack ();
				Weapon_ResetTriggerTime ();
      } else if (animator.CurrentPlaybackTime () >= 1f) {
        if(scriptData.identifier == HeroScriptData.Identifier.Ed && weaponInfo_attackSource == WeaponNewControllerAttackInfo.Source.Tapping && weaponInfo_remainingTappingTimeDuration > 0f && Weapon_CheckOutOfAmmo() == false) {
          // 무기3 연사중 사이클 끝냄 -> 계속 탄창 없을 때까지 돔
        }else {
          // stop tapping
          weaponNew.StopTappingAttack ();
          
        	if (Weapon_CheckOutOfAmmo ()) {
            Weapon_Reload();
          } else {
            Weapon_Release();
          }
        }
			}

			break;
		case _State.ReloadBullet:
			weaponInfo_weaponReloadingPlayTime += Time.fixedDeltaTime;

      float reloadingTime = scriptData.definitionRecord.reloadingTime;
      if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime) == true) {
        reloadingTime *= (float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
      }

      if(weaponInfo_weaponReloadingPlayTime >= reloadingTime) {
				Weapon_Release ();
				Weapon_ResetTriggerTime ();
			}

			break;
		default:
			break;
		}

    if(BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() == true) {
      return;
    }

    _skill.Update();
	}

	private void Fire() {

	}

	#endregion

	#region Location Handle

    /// <summary>
    /// 카메라 제어 대신 각자의 카메라로 작업
    /// </summary>
    public Vector3 PositionInMainCamera() {
      return BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, modelTransform.position);
    }

		public Vector3 ShadowPositionInMainCamera() {
			return BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, BlVector3Extension.Move(modelTransform.position, 0f, 0f, -0.03f));
		}

	#endregion

  #region BlMemoryStreamHandler

  public void WriteTo(BlMemoryStream memoryStream) {
  }

  public bool ReadFrom(BlMemoryStream memoryStream) {
    return true;
  }

  #endregion

	public void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray) {
	}

  /// <summary>
  /// 간격 회전값, 무기가 기준이며, 회전할 때 무기와 연동된 회전 값
  /// </summary>
  public float RelativeRotationValue() {
    float returnValue = 0f;

    switch(scriptData.identifier) {
    case HeroScriptData.Identifier.Jason:
      returnValue = -2;
      break;
    case HeroScriptData.Identifier.Amy:
      returnValue = -8;
      break;
    case HeroScriptData.Identifier.Kurt:
      returnValue = -9;
      break;
    case HeroScriptData.Identifier.Ed:
      returnValue = -9;
      break;
    case HeroScriptData.Identifier.Larry:
      returnValue = 14;
      break;
    default:
      break;
    }

    return returnValue;
  }

	public void LookAt (Vector2 targetPosition)
  {
		// - 80 ~ + 80도
    var rot = 90f - BlMath.AngleDegreeWithPosition(
      this.PositionInMainCamera().ToVector2(), targetPosition);

    rot += RelativeRotationValue();

    this.rotationAngle = rot;
		modelTransform.localRotation = Quaternion.Euler (0f, rot, 0f);
	}
  public float rotationAngle;

  protected override void OnTouch()
  {
    if(this.UpdateValid() == false && BlSingleton<TutorialManager>.Instance.Activated()) {
      _skill.CheckTouch();
    }
  }

  public void PositionUpdated()
  {
    if(_skill != null) {
      _skill.PositionUpdated();
    }
  }

  #region weapon position in model
  private static Vector3[] weaponPositionArray = new Vector3[]{
    // def
    new Vector3(0.888f,3.621f, 5.2460003f),
    // pmc
    new Vector3(0.512f,4.052f, 4.756f),
    // psr
    new Vector3(0.899f,4.427f, 4.947f),
    // asr
    new Vector3(0.919f,3.428f, 3.572f),
    // cwh
    new Vector3(-0.8f, 1.771f, 5.3529997f),
    };

  public Vector3 WeaponPosition()
  {
    var x = weaponPositionArray[((int) scriptData.identifier) - 1] * 0.01f;
    var y = x + this.modelTransform.position;

    var z = y.RotateAroundPivot(modelTransform.position, BlVector3Helper.Create(0f, this.rotationAngle, 0f));
    var w = BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, z);

    if(scriptData.identifier == HeroScriptData.Identifier.Larry) {
      w = BlVector2Helper.Create(w.x + Random.Range(-0.2f, 0.2f), w.y + Random.Range(-0.2f, 0.2f));
    }

    return w;
  }

  #endregion
}
