/*
 * Abstract base for a hero's active skill, run as a state machine that moves from WaitingCoolTime
 * to Ready to UsingSkill, with a ShowSkillResetEffect detour when a reset is reserved in save
 * data. Subclasses supply the skill type, the remaining-time display and the per-frame behaviour
 * through abstract hooks. Initialize must run first: it binds the hero, builds the cooldown panel
 * and skill UI and loads the skill record for the saved skill level. The owner then calls Update
 * each frame. Update counts down the remaining cooldown stored in the hero's save data, so the
 * timer lives in the save rather than in this object. In Ready, Update polls for taps on the hero
 * to fire the skill.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class HeroSkill {
	public enum State {
		None,
		WaitingCoolTime,
		Ready,
		UsingSkill,
		ShowSkillResetEffect,
	}

	public enum Type {
		AttackAllTargetsInScreen,
		IncreaseHeroAttackDamageMultiplier,
		IncreaseHeroCriticalChance,
		IncreaseHeroPenetrationChance,
		GenerateEnzymesWhenTapping,
		Item_IncreaseMaxBullet_Level1,
		Item_IncreaseMaxBullet_Level2,
		Item_IncreaseMaxBullet_Level3,
		Item_AutoTapping,
		Item_DecreaseReloadTime,
		Item_IncreaseOfflineEnzyme,
		Item_IncreaseGoldMining,
		Item_IncreaseAttackDamage,
		Item_AwakenWarp,
		Item_EnzymeBuff,
	}
		
	/// <summary>
	/// Set only by Initialize; almost every other member reads the hero identifier through it.
	/// </summary>
	public HeroController heroController {get; private set;}

	/// <summary>
	/// Changes should go through State_Set so that the exit and enter actions run. Initialize is
	/// the one place that writes it directly.
	/// </summary>
	public State state;
	public Type type;
	public bool ready;
	public HeroDataTableSkillRecord record;
	public GameObject skillUI;

	/// <summary>
	/// Shows the m:ss cooldown countdown while waiting, and the remaining skill seconds while the
	/// skill is in use.
	/// </summary>
	private GameObject coolTimePanel;
	/// <summary>
	/// The selection marker under the hero, created lazily from Skill_selection.prefab by whichever
	/// method needs it first.
	/// </summary>
	private GameObject activeIndicator;
	private ScenePlayManager scenePlayManager;
	private GameObject skillResetObject;
	private float skillResetEffectShowTime;
	private float skillResetEffectRemainingShowTime;

	/// <summary>
	/// While true, Update stops counting down the saved cooldown backup time. UseInternal and Use
	/// set it, and it clears when the skill leaves UsingSkill.
	/// </summary>
	private bool stopUpdateBackupedCoolTime = false;

	/// <summary>
	/// Assigned by subclasses. Pause and resume toggle its Animator and every particle system
	/// beneath it.
	/// </summary>
	protected GameObject skillActivePrefab;

	//====================================================================================================
	// 생성
	//====================================================================================================
	protected HeroSkill() {
	}

	//====================================================================================================
	// 상속 가능 함수들
	//====================================================================================================
	protected abstract bool ShowRemainingSkillTime();
	protected abstract float RemainingSkillTime();
	protected abstract Type SkillType(); 
	protected abstract void OnSkillInitialize();
	protected abstract void OnSkillUpdate();

	protected virtual void OnPositionUpdated() {}

	//====================================================================================================
	// 쿨타임
	//====================================================================================================
	public static float CoolTimeTotal(HeroScriptData.Identifier heroIdentifier) {
        // Starts from the hero's base cooldown and scales it by one plus the hero's implant value.
        // For example, a base of 60 with an implant value of 0.1 gives 66 seconds.
        var heroRecord = BlSingleton<HeroDataTableDefinition>.Instance.Get(heroIdentifier);
        float total = heroRecord.skillCoolTime;
        // The implant category is found by offsetting CoolTime_Jason by the hero's distance from
        // Jason in the identifier enum, so both enums must list the heroes in the same order.
        total *= 1.0f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.CoolTime_Jason + (heroIdentifier - HeroScriptData.Identifier.Jason));
        return total;
	}

	public float CoolTimeTotal() {
		return CoolTimeTotal(heroController.scriptData.identifier);
	}

	//====================================================================================================
	// Record에 심어놓는 Value
	//====================================================================================================
	public virtual float EffectValue() {
		// By default the record's value; subclasses may override this.
		return this.record.value;
	}

	public virtual int EffectValueExponent() {
		return 0;
	}

	//====================================================================================================
	// Position이 갱신될 때
	//====================================================================================================
	public void PositionUpdated() {
		// Only the Ready state shows the marker. In other states it is left as it is, but the
		// subclass hook still runs.
		if(this.state == State.Ready) {
			Vector3 targetPosition = this.heroController.modelTransform.position;
			
			if(this.activeIndicator == null) {
				this.activeIndicator = (GameObject)MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("Skill_selection.prefab"), targetPosition, Quaternion.identity);
			}

			this.activeIndicator.SetActive(true);
			this.activeIndicator.GetComponent<Transform>().position = targetPosition;

		}

		this.OnPositionUpdated();
	}

	//====================================================================================================
	// 초기화/업데이트
	//====================================================================================================
	public void Initialize(HeroController heroController) {
		// The skill UI is cloned once from the scene object named InfoBottomSkillCoolTime and
		// parented under Canvas, so both objects must exist when this runs.
		scenePlayManager = TZSceneHelper.Scene();
		this.heroController = heroController;

		if(this.skillUI == null) {
			this.skillUI = MonoBehaviour.Instantiate(GameObject.Find("InfoBottomSkillCoolTime"));
			(this.skillUI.GetComponent<RectTransform>()).SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
		}

		// Loads the skill record for the hero's saved skill level, which is indexed by the hero
		// identifier.
		this.record = BlSingleton<HeroDataTableSkill>.Instance.Get(heroController.scriptData.identifier, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)heroController.scriptData.identifier]);

		// Set directly so that no exit or enter action runs yet; the newly instantiated panel
		// keeps its default visibility.
		this.state = State.WaitingCoolTime;

		coolTimePanel = GameObject.Instantiate(TZSceneHelper.Scene().HeroManager_Get().skillCoolTimePanelPrefab);
		coolTimePanel.transform.localScale = BlVector2Helper.Create(0.16f, 0.16f);
		// A light cyan tint given as 0–255 channel values scaled to 0–1.
		coolTimePanel.GetComponent<BlUISpriteStringPanel>().color = BlColorHelper.Create(150.0f/255.0f, 240.0f/255.0f, 240.0f/255.0f);
		
		// 스킬 사용 정보가 살아 있던 상황이라면 Ready 상태로 시작, 아니라면 그대로 쿨타임 시작
		if(BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingInfoReady) {
			// The panel must already exist at this point, because leaving WaitingCoolTime hides
			// it.
			State_Set(State.Ready);
		} else {
			// Starting a fresh cooldown discards any leftover skill play time from the save.
			BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime = 0f;
		}
	}

	//====================================================================================================
	// 상태 설정
	//====================================================================================================
	protected void State_Set(State newState) {
		// 이전 상태의 Exit
		switch(state) {
		case State.WaitingCoolTime:
			coolTimePanel.SetActive(false);
			break;
		case State.Ready:
			// Assumes the marker exists, which holds once Ready has been entered, since its enter
			// action creates it.
			activeIndicator.SetActive(false);
			break;
		case State.UsingSkill:
			break;
		case State.ShowSkillResetEffect:
			break;
		}

		state = newState;

		// 새 상태의 Enter
		switch(newState) {
		case State.WaitingCoolTime:
			coolTimePanel.SetActive(true);
			// When a cooldown backup exists it is restored from the save. If the restore reports
			// Ready, the remaining cooldown is zeroed, so the next Update drops it below zero and
			// moves to Ready.
			if(BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillCoolTimeBackup) {
				HeroSkill.State state = BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).RestoreSkillCoolTime();

				if(state == State.Ready) {
					BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime = 0f;
				}
			}

			break;
		case State.Ready: {
				Vector3 targetPosition = heroController.modelTransform.position;

				if(activeIndicator == null) {
					activeIndicator = (GameObject)MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("Skill_selection.prefab"), targetPosition, Quaternion.identity);
				}				

				activeIndicator.SetActive(true);

				// Persists readiness so that a later Initialize starts directly in Ready.
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingInfoReady = true;
			}
			break;
		case State.UsingSkill:
			// Removes any reset effect still showing when the skill is used.
			if(skillResetObject != null) {
				GameObject.Destroy(skillResetObject);
			}
			BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetUsedSkillCount(1);
			// The record is reloaded because the skill level may have changed since Initialize.
			record = BlSingleton<HeroDataTableSkill>.Instance.Get(heroController.scriptData.identifier, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)heroController.scriptData.identifier]);
			OnSkillInitialize();
			if(ShowRemainingSkillTime()) {
				coolTimePanel.SetActive(true);
				coolTimePanel.GetComponent<BlUISpriteStringPanel>().color = BlColorHelper.Create(0, 0, 1);
				// Shows whole seconds modulo 60, so a remaining time of 75 displays as 15. The
				// panel is recoloured blue for this phase.
				coolTimePanel.GetComponent<BlUISpriteStringPanel>().data = ((int)(RemainingSkillTime() % 60f)).ToString();
			}
			// Saves the skill's remaining play time for this hero.
			BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime = RemainingSkillTime();
			break;
		case State.ShowSkillResetEffect: {
				Vector3 targetPosition = heroController.modelTransform.position;
				// Clears the reservation first so that Update does not trigger the reset again.
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillResetReserved = false;
				skillResetObject = (GameObject)MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("Skill_reset.prefab"), targetPosition, Quaternion.identity);
				skillResetEffectRemainingShowTime = skillResetEffectShowTime;
				// The saved cooldown is set back to the full total while the effect plays;
				// afterwards Update moves straight to Ready.
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime = CoolTimeTotal();

				break;
			}
		}
	}

	/// <summary>
	/// Creates the marker if needed but shows it only in Ready.
	/// </summary>
	public void EnableSkillCursor() {
		if(activeIndicator == null) {
			activeIndicator = (GameObject)MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("Skill_selection.prefab"), heroController.modelTransform.position, Quaternion.identity);
		}
		
		if(state == State.Ready && !activeIndicator.activeInHierarchy) {
			activeIndicator.SetActive(true);
		}
	}
	
	/// <summary>
	/// Creates the marker if needed, so that hiding it never meets a null object, then hides it in
	/// any state.
	/// </summary>
	public void DisableSkillCursor() {
		if(activeIndicator == null) {
			activeIndicator = (GameObject)MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("Skill_selection.prefab"), heroController.modelTransform.position, Quaternion.identity);
		}

		if(activeIndicator.activeInHierarchy) {
			activeIndicator.SetActive(false);
		}
	}


	/// <summary>
	/// Reused across calls and cleared at the start of each check.
	/// </summary>
	private List<Vector3> touchList = new List<Vector3>();
	public void CheckTouch() {
		// Taps are tested only while the marker is visible.
		if(activeIndicator == null || !activeIndicator.activeInHierarchy) return;

		// 터치 체크
		float rectangleLeftDownX, rectangleLeftDownY, rectangleRightUpX, rectangleRightUpY;
		// The hit box is 0.70 wide and 1.2 tall, centred 0.25 above the hero's camera position.
		// For a hero at (1.0, 2.0), x runs from 0.65 to 1.35 and y from 1.65 to 2.85.
		Vector2 heroPosition = this.heroController.PositionInMainCamera().ToVector2().MoveY(0.25f);
		Vector2 heroIndicatorSize = BlVector2Helper.Create(0.70f, 1.2f);

		rectangleLeftDownX = heroPosition.x - heroIndicatorSize.x / 2;
		rectangleLeftDownY = heroPosition.y - heroIndicatorSize.y / 2;
		rectangleRightUpX = heroPosition.x + heroIndicatorSize.x / 2;
		rectangleRightUpY = heroPosition.y + heroIndicatorSize.y / 2;

		bool mouseDown = false;
		touchList.Clear();
		// Only touches that began this frame are counted. The mouse is checked only when there are
		// no touches at all.
		if(Input.touchCount > 0) {
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Began) {
					touchList.Add(Input.GetTouch(i).position.ToWorldCoordinatePosition());
					mouseDown = true;
				}
			}
		} else if(Input.GetMouseButtonDown(0)) {
			touchList.Add(((Vector2)Input.mousePosition).ToWorldCoordinatePosition());
			mouseDown = true;
		}

		if(mouseDown) {
			int touchCount = touchList.Count;
			for(int i = 0; i < touchCount; i++) {
				// Storing to Vector2 drops the z coordinate of the converted world position.
				Vector2 touchPoint = touchList[i];
				if((touchPoint.x >= rectangleLeftDownX && touchPoint.x <= rectangleRightUpX) && (touchPoint.y >= rectangleLeftDownY && touchPoint.y <= rectangleRightUpY)) {
					// A tap on the hero is consumed even when the tutorial forbids the action, so
					// no later touch fires the skill in that frame.
					if(!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.ActivateHeroSkill, heroController.scriptData.identifier)) break;

					UseInternal();
					
					// Stops after the first hit, so the skill fires at most once per frame.
					break;
				}
			}
		}
	}

	public void Update() {
		// A reserved reset is acted on only while waiting for cooldown, and before the state
		// switch below runs.
		if(state == State.WaitingCoolTime && BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillResetReserved) {
			State_Set(State.ShowSkillResetEffect);
		}

		if(!stopUpdateBackupedCoolTime) {
			if(BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillCoolTimeBackup &&
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillCoolTimeBackupTime > 0.0f) {
				// The saved backup time counts down only while it is positive and the skill has
				// not paused it.
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillCoolTimeBackupTime -= Time.deltaTime;
			}
		}

		// The panel follows the hero, 0.33 below its camera position, in every state.
		coolTimePanel.transform.position = this.heroController.PositionInMainCamera().ToVector2().MoveY(-0.33f).ToVector3();

		if(activeIndicator != null && activeIndicator.activeInHierarchy) {
			activeIndicator.GetComponent<Transform>().position = heroController.modelTransform.position;
		}

		switch(state) {
		case State.WaitingCoolTime:

			// The cooldown lives in save data, so it keeps its value across re-initialisation.
			BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime -= Time.deltaTime;
			if(BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime < 0) {
				BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime = 0;
				// A value below zero is clamped to 0 before entering Ready, so the saved cooldown
				// never stays negative.
				State_Set(State.Ready);
			} else {
				// The int cast binds before the division, so this is integer division. For 125.7
				// seconds, 125 / 60 gives 2 and 125.7 % 60 gives 5, shown as 2:05.
				string cooltime = ((int)BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime / 60).ToString();

				cooltime = cooltime.Append(":");

				cooltime = cooltime.Append(((int)(BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime % 60.0f)).ToString("00"));

				coolTimePanel.GetComponent<BlUISpriteStringPanel>().data = cooltime;
			}
			break;
		case State.Ready:
			// Taps are ignored while the scene reports battle input as not valid.
			if(!scenePlayManager.BattleInputValid()) break;
			CheckTouch();
			break;
		case State.UsingSkill:
			OnSkillUpdate();
			if(ShowRemainingSkillTime()) {
				coolTimePanel.GetComponent<BlUISpriteStringPanel>().data = ((int)(RemainingSkillTime() % 60.0f)).ToString();
			}

			// The subclass may have left UsingSkill inside OnSkillUpdate, which lets the backup
			// countdown resume.
			if(state != State.UsingSkill) {
				stopUpdateBackupedCoolTime = false;
			}
			break;
		case State.ShowSkillResetEffect:
			// Once the countdown reaches zero, the skill returns to Ready.
			skillResetEffectRemainingShowTime -= Time.deltaTime;
			if(skillResetEffectRemainingShowTime <= 0) {
				State_Set(State.Ready);
			}
			break;
		}
	}

	/// <summary>
	/// Fires the skill from a tap: it enters UsingSkill and restarts the saved cooldown at its full
	/// total, then pauses the backup countdown.
	/// </summary>
	private void UseInternal() {
		State_Set(HeroSkill.State.UsingSkill);
		if(heroController.scriptData.identifier != HeroScriptData.Identifier.Jason) {
			// Jason gets no skill icon. The other heroes use slot identifier minus one.
			TZSceneHelper.Scene().skillIconManager.Add(this.SkillType(), (int)heroController.scriptData.identifier - 1, RemainingSkillTime(), false);
		}
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingInfoReady = false;
		// Set after entering UsingSkill, which does not decrement it. The countdown starts once
		// the state returns to WaitingCoolTime.
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingCoolTime  = CoolTimeTotal();
		this.stopUpdateBackupedCoolTime = true;
	}

	/// <summary>
	/// Fires the skill from outside without resetting the cooldown. The current cooldown is first
	/// backed up to the save, and entering WaitingCoolTime later restores it.
	/// </summary>
	public void Use() {
		if(this.state == State.Ready) {
			// The backup countdown is paused only when the skill was Ready; otherwise the backup
			// keeps counting down.
			this.stopUpdateBackupedCoolTime = true;
		}

		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).BackupSkillCoolTime();
		State_Set(HeroSkill.State.UsingSkill);
		if(heroController.scriptData.identifier != HeroScriptData.Identifier.Jason) {
			TZSceneHelper.Scene().skillIconManager.Add(this.SkillType(), (int)heroController.scriptData.identifier - 1, RemainingSkillTime(), false);
		}
		
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingInfoReady = false;
	}
	
	protected void ActivatePassiveEffect(Type type, float playTime, double value) {
		// Forwards to the effect board, which times the effect out after playTime seconds.
		HeroSkillEffectBoard.Instance.Add(type, playTime, value);
	}



	protected float SkillPlayTime() {
		return SkillPlayTime(heroController.scriptData.identifier);
	}

	public static float SkillPlayTime(HeroScriptData.Identifier heroIdentifier) {
		// The skill's duration comes from the hero definition record, not from the skill record.
		return BlSingleton<HeroDataTableDefinition>.Instance.Get(heroIdentifier).skillDuration;
	}

	//====================================================================================================
	// Update Pause/Resume
	//====================================================================================================
	public virtual void OnUpdatePause() {
		// Pauses the marker's particles and, for the active effect, disables its Animator and
		// pauses every particle system beneath it.
		if(activeIndicator != null && activeIndicator.activeInHierarchy) {
			activeIndicator.GetComponent<ParticleSystem>().Pause();
		}
		if(skillActivePrefab != null && skillActivePrefab.activeInHierarchy) {
			skillActivePrefab.GetComponent<Animator>().enabled = false;
			List<ParticleSystem> particleList = skillActivePrefab.GetAllComponentsInHierarchy<ParticleSystem>();
			int particleCount = particleList.Count;
			for(int i = 0; i < particleCount; i++) {
				particleList[i].Pause();
			}
		}
	}
	
	public virtual void OnUpdateResume() {
		// Mirrors OnUpdatePause: it resumes the marker's particles, re-enables the Animator and
		// plays every particle system again.
		if(activeIndicator != null && activeIndicator.activeInHierarchy) {
			activeIndicator.GetComponent<ParticleSystem>().Play();
		}
		if(skillActivePrefab != null && skillActivePrefab.activeInHierarchy) {
			skillActivePrefab.GetComponent<Animator>().enabled = true;
			List<ParticleSystem> particleList = skillActivePrefab.GetAllComponentsInHierarchy<ParticleSystem>();
			int particleCount = particleList.Count;
			for(int i = 0; i < particleCount; i++) {
				particleList[i].Play();
			}
		}
	}
}
