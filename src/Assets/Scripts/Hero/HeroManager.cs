/*
 * Builds one HeroController per opened hero from heroPrefabList, attaches each to the hero camera
 * and places it in a slot table, then each frame turns player taps (and a timed auto-tapping item)
 * into Weapon_ProcessUserInput calls on every hero. Per frame it also sums a per-hero DPS estimate
 * into battle statistics and advances the shared WeaponEffectManager. heroControllerList is the
 * state shared by all methods; it is created only inside GenerateHeroNew() during Start, so the
 * other list-walking methods need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroManager : MonoBehaviour {
  public GameObject shadowPrefab;
  public GameObject[] heroPrefabList;
  public GameObject currentShadow;
  public GameObject skillCoolTimePanelPrefab;
  /// <summary>
  /// ㅎ,ㅓ어로 개수만큼 들어감
  /// </summary>
  private List<HeroController> heroControllerList;

  public Color[] weaponDamageNumberColorList;

	public float positionXMin = 0.1f;
	public float positionXMax = 0.9f;
	public float scale = 1f;

  public bool autoAttack = true;
	/// <summary>
	/// Seconds of tapping window handed to every hero with each fire signal; a hero keeps extending
	/// its window while signals keep arriving.
	/// </summary>
	public float tapAttackTimeDuration = 1f;

	private ScenePlayManager scenePlayManager;

  /// <summary>
  /// UI 조작시 stop, 모든 스키마는 AND
  /// </summary>
  public bool stopUpdate = false;

  /// <summary>
  /// Accumulates frame time while the auto-tapping item is active; it is reduced by one interval
  /// per fire, not cleared.
  /// </summary>
  private float itemAutoAttackPlayTime = 0f;

	// Use this for initialization
	void Start () {
		scenePlayManager = TZSceneHelper.Scene ();

		// Heroes are generated before the effect manager is initialized.
		GenerateHero ();

		_weaponeEffectManager.Initialize ();
	}

  public void ReturnMemory()
  {
    // Each hero's Prepare clears its firing flag, stops its tapping attack and returns its weapon
    // effect.
    for(int i=0, count=heroControllerList.Count; i < count; i ++) {
      heroControllerList[i].Prepare();
    }
  }

	WeaponEffectManager _weaponeEffectManager = new WeaponEffectManager();
	public WeaponEffectManager weaponeEffectManager {
		get {
			return _weaponeEffectManager;
		}
	}
	
	// Update is called once per frame
	private void Update () {
    // Each early return also skips the DPS statistics and effect manager update for that frame.
    if(stopUpdate == true) {
      return;
    }

    if(BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() == true) {
      return;
    }

    if(scenePlayManager.BattleInputValid() == false) {
			return;
    }
		
		if (!BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid ()) {
			return;
    }

    bool anyTapInput = ProcessTouchInput();

		// Statistics get 1 per frame with any tap, however many touches landed; the heroes still
		// fire even while a UI layer is open, which only skips the statistics and the direct fire
		// signal, not the auto-tapping item below.
		if (anyTapInput && !BlSingleton<UILayerController>.Instance.IsLayerOpened) {

			BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTappingCount(1);

      this.SendHeroesFireSignal();
    }

    ProcessAutoAttackItem();

    UpdateDPSInStatistics();

		_weaponeEffectManager.OnUpdate ();
	}

  /// <summary>
  /// 마우스 스크롤 신호
  /// </summary>
  private bool ProcessMouseWheelAttackSignal() {
    // Any nonzero scroll value counts as a tap and shows a tap effect at the world origin.
    if(Input.GetAxis ("Mouse ScrollWheel") != 0f) {
      var obj = BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.FireAndRing);
      obj.tapTransform.position = Vector2.zero;
      return true;
    }

    return false;
  }

  /// <summary>
  /// 아이템 오토 공격
  /// </summary>
  private void ProcessAutoAttackItem() {
    if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping) == true) {
      itemAutoAttackPlayTime += Time.deltaTime;

      // Subtracting the interval keeps the leftover: with a 0.5 s interval and 0.52 s accumulated,
      // one signal fires and 0.02 s carries into the next cycle. At most one signal fires per
      // frame even if several intervals have built up.
      if(itemAutoAttackPlayTime >= ((float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_AutoTapping))) {
        itemAutoAttackPlayTime -= ((float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_AutoTapping));
        this.SendHeroesFireSignal();
      }
    }
  }

  /// <summary>
  /// 터치 입력 신호
  /// 
  /// vs. 마우스 입력
  /// </summary>
  private bool ProcessTouchInput() {
		bool anyTapInput = false;

    if(BlSingleton<BlInputManager>.Instance.Valid() == true) {
      List<BlInputUnit> unitList = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);

      for(int i=0, count=unitList.Count; i < count; i ++) {
        // Touches over a Unity UI component are ignored; each remaining pressed touch gets its own
        // tap effect at its world position.
        if(scenePlayManager.TouchInputBlockedByUnityUIComponent(unitList[i].RecordCurrent().positionPixel) == true) {
          continue;
        }
        
        anyTapInput = true;
        
        var obj = BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.FireAndRing);
        obj.tapTransform.position = unitList[i].RecordCurrent().PositionWorldCoordinate();
      }
    }

    return anyTapInput;
  }

  /// <summary>
  /// 터치 입력 데이터 전달
  /// </summary>
  private void SendHeroesFireSignal() {
    // Every hero gets the same duration; a hero that is reloading ignores the signal.
    for(int i=0, count=heroControllerList.Count; i < count; i ++) {
      heroControllerList[i].Weapon_ProcessUserInput(tapAttackTimeDuration);
    }
  }

  /// <summary>
  /// 통계 데이터 - DPS
  /// </summary>
  private void UpdateDPSInStatistics() {
    double totalDPS = 0; 

    for(int i=0, count=heroControllerList.Count; i < count; i ++) {
      var hero = heroControllerList[i];

      // The loop stops at the first uninitialized hero, so heroes after it add nothing that frame.
      if(hero.initialized == false) {
        break;
      }

      double dps = 0;

      switch(hero.scriptData.identifier) {
      case HeroScriptData.Identifier.Jason:
        break;
      case HeroScriptData.Identifier.Amy:
        // Damage times bullets over the time to fire the magazine plus reload: damage 100, 5
        // bullets, interval 0.3, reload 1.5 gives 500 / ((0.5 × 5) + 1.5) = 125. Jason's branch
        // leaves 0.
        dps = hero.weaponNew.GetDamageNormal() * hero.scriptData.definitionRecord.bulletAmount / ((0.2f + hero.scriptData.definitionRecord.attackIntervalTapping) * hero.scriptData.definitionRecord.bulletAmount + hero.scriptData.definitionRecord.reloadingTime);
        break;
      case HeroScriptData.Identifier.Kurt:
        dps = hero.weaponNew.GetDamageNormal() / (2f + hero.scriptData.definitionRecord.attackIntervalTapping);
        break;
      case HeroScriptData.Identifier.Ed:
        dps = hero.weaponNew.GetDamageNormal() * hero.scriptData.definitionRecord.bulletAmount / ((1f + hero.scriptData.definitionRecord.attackIntervalTapping) * hero.scriptData.definitionRecord.bulletAmount + hero.scriptData.definitionRecord.bulletAmount);
        break;
      case HeroScriptData.Identifier.Larry:
        dps = hero.weaponNew.GetDamageNormal() * hero.scriptData.definitionRecord.bulletAmount / (hero.scriptData.definitionRecord.delayTimeForFirstTappingAttack + hero.scriptData.definitionRecord.bulletAmount + 2.5f);
        break;
      default:
        break;
      }

      totalDPS += dps;
    }

    BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetHeroesAllDPS(totalDPS);
  }

  private BlCanvasPainterController[] painterControllerArray = null;
  /// <summary>
  /// 화면상에 터치 효과 표시
  /// </summary>
  private void RenderTouchRect() {
    // Builds five painters on the first call, reading heroes 0 to 4, so the list must hold at
    // least five heroes then; later calls do nothing.
    if(this.painterControllerArray == null) {
      this.painterControllerArray = new BlCanvasPainterController[5];
      
      for(int i=0; i < 5; i ++) {
        var p = heroControllerList[i].PositionInMainCamera().ToVector2();
        var p2 = p.ToScreenCoordinatePosition();
        var p3 = BlScreenCoordinate2D.WorldToScreenCoordinateSize(BlVector2Helper.Create(0.7f, 0.7f));

        painterControllerArray[i] = BlCanvasPainterController.Create();
        painterControllerArray[i].SetRect(p2, p3);
      }
    }
  }

  /// <summary>
  /// 해당 히어로를 배치한다.
  /// 행렬은 길이가 동일해야 한다.
  /// 
  /// 최적 : 2차원 유니티 미 행렬 데이터에 대한 직접 출력 함수.
  /// 파라메타에   load switcher n,m 넘겨줌
  /// 범용 : switcher interface , type
  /// 
  /// - BlMath : 수치 관련 std
  /// - BlMatrix : 행렬 추가
  /// - BlT* : 유니티 표준이 아닌 것. 갯수 많아짐.
  /// 
  /// - 참고 : 
  /// 해군기 작업은 불필요.
  /// 해당 인덱스를 찍으면 그만이다. 사용자 정보 관용으로 얻어오는 방법 참고 
  /// 
  /// </summary>
  /// <param name="controller">배치할 히어로</param>
  private void LocateHero(HeroController controller) {
    float yDistance = 0.03f;
    // Rows are slots of local x, y and z; the zero odd rows are filled in by the loop below.
    float[,] xTable = {
      {-0.3178531f, -0.8693255f, 0.04671139f+yDistance},
      {0f,     	  	0f,     	 0f},
      {-0.2738531f, -0.8693255f, 0.03931135f+yDistance},
      {0f,    	    0f,   	   0f},
      {-0.2292531f, -0.8693255f, 0.04031137f+yDistance},
      {0f,          0f,          0f},
      {-0.1825531f, -0.8693255f, 0.03931135f+yDistance},
      {0f,          0f,          0f},
      {-0.1385531f, -0.8693255f, 0.04831138f+yDistance}
    };

    // 자리 배치 방식은 2열 1열 2열
    // scale.x , scale.z, gap.z
    // 참고로 gap 사이는 항상 수치가 같다.
    int[,] positionTable = {
      {4, 0},
      {3, 2},
      {2, 2},
      {1, 2},
      {0, 2}
    };

    // Each odd row is the midpoint of its even neighbours, except y, which copies the row above:
    // row 1 x = (-0.3178531 + -0.2738531) / 2 = -0.2958531.
    for(uint i=1; i < 9; i += 2) {
      xTable[i, 0] = (xTable[i-1, 0] + xTable[i+1,0]) / 2;
      xTable[i, 1] = xTable[i-1, 1];
      xTable[i, 2] = (xTable[i-1, 2] + xTable[i+1,2]) / 2;
    }

    var xform = controller.modelTransform;
     int xIndex = positionTable[heroPrefabList.Length-1, 0];

    // size : heros, characters
    // 1/2/3 stage
    int[,] orderTable = {
      {0, 0, 0, 0, 0},
      {4, 3, 4, 3, 4},
      {0, 5, 6, 5, 6},
      {0, 0, 2, 1, 2},
      {0, 0, 0, 7, 8},
      {0, 0, 0, 0, 0},
    };

    // Row is the identifier value (1 to 5 for generated heroes), column the opened hero count
    // minus one, so a hero's slot changes as more heroes open. With identifier 2 and three heroes
    // opened, orderTable[2, 2] = 6 picks xTable row 6. The opened count must be 1 to 5.
    xIndex = orderTable[(int) controller.scriptData.identifier, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount()-1];
    
    xform.position = BlVector3Helper.Create(0f, 0f, 0);
    xform.localPosition = BlVector3Helper.Create(xTable[xIndex, 0], xTable[xIndex, 1], xTable[xIndex, 2]);

		xform.localRotation = Quaternion.Euler (0f, 0f, 0f);

		// The root gets a fixed local offset and a 334 degree x tilt relative to the camera it is
		// attached to.
		controller.transform.position = BlVector3Helper.Create(0f, 0f, 0);
		// 0.2292529f, 0.599021f, -0.002119184f
		controller.transform.localPosition = BlVector3Helper.Create(0.2292529f, 0.599021f, -0.002119184f);
		controller.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
		controller.transform.localRotation = Quaternion.Euler (334f, 0f, 1.821129E-05f);
		
		// The shadow is instantiated once per hero and reused on later placements.
		if (controller.shadowObject == null)
			controller.shadowObject = (GameObject) Instantiate(shadowPrefab);
		
		Transform shadowXform = controller.shadowObject.GetComponent<Transform>();
		// The shadow's world position takes the model's local coordinates.
		shadowXform.position = xform.localPosition;
		shadowXform.localScale = BlVector3Helper.Create(0.08f, 0.08f, 0.08f);

		// Lets the hero's skill react to the new placement.
		controller.PositionUpdated();
  }

  public void AddNewOpenedHero()
  {
    var count = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount();

    // Each pass re-places the existing heroes, because their slots depend on the opened count,
    // then adds the prefab at index equal to the current list size with updates disabled; it
    // repeats until the list matches the opened count.
    while(count > heroControllerList.Count) {
      int i = 0;

      for(; i < heroControllerList.Count; i ++) {
        LocateHero(heroControllerList[i]);
      }

      GenerateHeroNew(i).UpdateValid(false);
    }
  }

  private HeroController GenerateHeroNew(int indexHero) {
		var mainCamera = GameObject.FindWithTag("HeroCamera").GetComponent<Camera> ();
		GameObject heroPrefab = heroPrefabList[indexHero];
    var temp = (Instantiate(heroPrefab) as GameObject).transform;

    HeroController heroController = temp.GetComponent<HeroController> ();
    // The hero joins the list before its data is set, so LocateHero and later lookups see it.
    heroControllerList.Add(heroController);

    temp.AttachTo(mainCamera);
    heroController.scriptData = heroController.GetComponentInChildren<HeroScriptData> ();
    // Prefab index i becomes identifier i + 1, the value LocateHero uses as its orderTable row.
    heroController.scriptData.identifier = (HeroScriptData.Identifier) (indexHero+1);
    heroController.scriptData.definitionRecord = BlSingleton<HeroDataTableDefinition>.Instance.Get(heroController.scriptData.identifier);

    LocateHero(heroController);
    return heroController;
  }

  private void GenerateHeroNew() {
    int count = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount();

    // Replaces any earlier list, dropping references to heroes created before.
    heroControllerList = new List<HeroController> ();

		for (int i=0; i<count; i++) {
      GenerateHeroNew(i);
		}
  }

	private void GenerateHero() {
    GenerateHeroNew();
	}

  /// <summary>
  /// 생성된 히어로 수
  /// 
  /// 추후 캐릭터 선택 작업시 사용
  /// 추가적인 히어로 데이터가 필요하냐? 히어로스크립트만 가~
  /// </summary>
  public int HeroCount() {
    return heroControllerList.Count;
  }

  /// <summary>
  /// 지정 관리한 히어로 가져옴.
  /// </summary>
  /// <param name="heroIdentifier"></param>
  public HeroController Hero(HeroScriptData.Identifier heroIdentifier) {
    // Returns the first hero with that identifier, or null if none was generated.
    for(int i=0, count = heroControllerList.Count; i < count; i ++) {
      if(heroControllerList[i].scriptData.identifier == heroIdentifier) {
        return heroControllerList[i];
      }
    }
    return null;
  }

  /// <summary>
  /// 지정 관리한 히어로 가져옴.
  /// </summary>
  /// <param name="indexHero"></param>
  public HeroController Hero(int indexHero) {
    // No range check; an index outside the list makes the List indexer throw.
    return heroControllerList[indexHero];
  }

  /// <summary>
  /// 모든 히어로 스킬 재사용 초기화
  /// </summary>
  public void ResetAllHeroesSkillCoolTime() {
    for(int i=0, count=heroControllerList.Count; i < count; i ++) {
      // Reading skill creates the hero's skill if it does not exist yet. Skills already Ready are
      // left alone; the others are only marked in save data for a reset, not reset here.
      if(heroControllerList[i].skill.state == HeroSkill.State.Ready) {
        // 준비된거면 할 필요 없다.
        continue;
      }

      // 우린 즉시 못 바꿈.
      // 예른들어 4번 유지되는 궤적에 적중 에너지 회복을 초기화하면 레이어링하는거마냥 회복실수함.
      BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroControllerList[i].scriptData.identifier).skillResetReserved = true;
    }
  }

  public void OnNextWave() {
    for(int i=0, count=heroControllerList.Count; i < count; i ++) {
      // Forwards the wave change to each hero's weapon.
      heroControllerList[i].weaponNew.OnNextWave();
    }
  }
}
