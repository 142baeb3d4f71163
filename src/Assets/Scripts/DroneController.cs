/*
 * Runs one pooled drone sprite through a per-frame state machine that flies it in, drops a present
 * box, opens it and flies away. Appear stores the source, the present and its extra values, builds
 * the flight path and picks the first state. OnUpdate advances two timers and handles taps.
 * State_Set zeroes the state timer and runs each state's entry actions. SendPresent pays out the
 * reward when the box has opened. OnStart has to run before Appear, because Appear touches
 * boxTransform, which OnStart creates; ReturnMemory gives the object and any dust effect back to
 * DroneManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroneController : MonoBehaviour {
	/// <summary>
	/// Reward kinds. PresentList returns the first nine as ints; Crystal and Max are in neither
	/// list.
	/// </summary>
	public enum Present {
		Enzyme,
		Gold,

		IncreaseHeroAttackDamageMultiplier,
		IncreaseHeroCriticalChance,
		IncreaseHeroPenetrationChance,
		GenerateEnzymesWhenTapping,

		EnzymeWithAd,
		GoldWithAd,
		CrystalWidthAd,

		Crystal,

		Max
	}
	
	/// <summary>
	/// OnUpdate has a branch only for WaitingForAppearance, AppearWithBezierCurve,
	/// AppearWithLinearMove, OutOfScreen, DropBox, OpenBox and StandBy. In any other state the
	/// timers still run and a tap can still start DropBox, but nothing else changes.
	/// </summary>
	public enum State {
		None,
		
		WaitingForAppearance,
		Appear_Linear,
		Appear_Circular,
		
		AppearWithBezierCurve,
		AppearWithLinearMove,
		Move_Circular,
		
		StandBy,		
		DropBox,
		OpenBox,
		
		OutOfScreen,
		Finished
	}
	
	/// <summary>
	/// Only Play makes the drone tappable and sends it along the chain of random curves. Every
	/// other source flies straight to the target, stands by, and then drops its box without a tap.
	/// </summary>
	public enum Source {
		Play,
		Item,
		SNS,
		LikeReward,
		DeeplinkGift
	}
	
	public Present   present;
	public Source    source;
	/// <summary>
	/// Changed only through State_Set, which also resets playTime to zero.
	/// </summary>
	public State     state   { get; private set; }
	
	/// <summary>
	/// Child transforms. OnStart creates each one the first time it finds the field null, and keeps
	/// it for later reuse from the pool.
	/// </summary>
	protected Transform bodyTransfrom;
	protected Transform boxTransform;
	protected Transform shadowTransform;
	protected Transform boxLightTransform;
	
	/// <summary>
	/// spriteBody[0] is shown while the present is carried and [1] after the drop. spriteBox[0] is
	/// shown before the drop and [1] after it.
	/// </summary>
	public Sprite[] spriteBody;
	public Sprite[] spriteBox;
	public Sprite   spriteShadow;
	public Sprite   spriteBoxLight;
	
	SpriteRenderer rendererBody;
	SpriteRenderer rendererBox;
	SpriteRenderer rendererShadow;
	SpriteRenderer rendererBoxLight;
	
	/// <summary>
	/// playTime counts seconds since the last State_Set. playFlowTime is reset only by a Play
	/// Appear, so it measures the whole Bezier wandering across segments.
	/// </summary>
	float playTime;
	float playFlowTime;
	
	/// <summary>
	/// Durations in seconds. appearPlayTime is shared by the linear move, each Bezier segment and
	/// the OutOfScreen flight.
	/// </summary>
	float boxDropPlayTime = 0.5f;
	float boxOpenPlayTime = 0.3f;
	float appearPlayTime  = 3f;
	float standByTime     = 1f;
	
	/// <summary>
	/// The array holds four control points per segment, so segment i uses slots 4i to 4i+3.
	/// bezierCurveIndex starts at -1, so the first State_Set makes it 0.
	/// </summary>
	BlBezierCurve          bezierCurve;
	Vector2[]              bezierCurvePositionArray;
	int                    bezierCurveIndex;
	int                    bezierCurveTotalCycleCount;
	
	Vector3                appearPosition;
	Vector3                targetPosition;
	
	GameObject             dustObject;
	/// <summary>
	/// For non-Play sources this is the delay before the linear move starts. For Play it is the
	/// total time allowed for wandering, compared against playFlowTime.
	/// </summary>
	float                  waitingForAppearanceTime;
	/// <summary>
	/// The params passed to Appear. Element 0 is unboxed as float and element 1 as int, so a caller
	/// passing, say, a boxed double or long gets an InvalidCastException at the point of use.
	/// </summary>
	object[]               presentAdditionalInfoArray;
	/// <summary>
	/// Set true by OnStart and false on entering DropBox. OnUpdate checks it before looking at
	/// touches, so a drone that has dropped its box ignores taps in later frames.
	/// </summary>
	bool                   hasPresent = false;
	public ScenePlayManager    scenePlayManager;
	/// <summary>
	/// Created in Awake for this object; OnUpdatePause and OnUpdateResume only forward to it.
	/// </summary>
	private BlGameObjectPauseProcessor pauseProcessor = null;


	// Use this for initialization
	void Awake() {
		pauseProcessor = new BlGameObjectPauseProcessor(gameObject);
	}
	
	/// <summary>
	/// Prepares the drone each time it is taken for use: it creates missing children, restores
	/// sprites, positions and colors, sets the draw order, and clears the timers and state. Because
	/// the children survive between uses, every value that DropBox or OpenBox changes is reset
	/// here.
	/// </summary>
	virtual public void OnStart() {
		// Wakes the input singleton, whose Valid check OnUpdate needs before it reads touches.
		BlSingleton<BlInputManager>.Instance.WakeUp();

		Animator animator = GetComponent<Animator>();
		if(animator != null) {
			animator.enabled = true;
		}

		// Created only once; on later calls the existing body renderer is reused.
		if(bodyTransfrom == null) {
			GameObject obj = new GameObject();
			bodyTransfrom = obj.GetComponent<Transform>();
			bodyTransfrom.SetParent(transform);
			bodyTransfrom.name = "Drone Body";
			
			rendererBody = bodyTransfrom.gameObject.AddComponent<SpriteRenderer>();
			rendererBody.sortingLayerName = "Drone";
		}
		
		bodyTransfrom.localPosition = Vector2.zero;
		rendererBody.sprite = spriteBody[0];
		// This overwrites slots 0 and 1 of the serialized array itself with slots 2 and 3. The
		// swap therefore stays in place on every later OnStart of this object.
		if(ChristmasEventManager.IsEventActivated) {
			spriteBox[0] = spriteBox[2];
			spriteBox[1] = spriteBox[3];
		}		
		
		if(boxTransform == null) {
			GameObject obj = new GameObject();
			boxTransform = obj.GetComponent<Transform>();
			boxTransform.SetParent(transform);
			boxTransform.name = "Drone Box";
			
			rendererBox = boxTransform.gameObject.AddComponent<SpriteRenderer>();
			rendererBox.sortingLayerName = "Drone";
		}
		rendererBox.sprite = spriteBox[0];
		boxTransform.localPosition = Vector2.zero;
		rendererBox.color = BlColorHelper.Create(1f, 1f, 1f, 1f);
		// During the event the box gets an animator with a loaded controller and sits 0.1 lower.
		// DropBox and OpenBox destroy this animator once the box is released.
		if(ChristmasEventManager.IsEventActivated) {
			Animator animator1 = boxTransform.gameObject.GetComponent<Animator>();
			
			if(animator1 == null) {
				animator1 = boxTransform.gameObject.AddComponent<Animator>();
			} else {
				animator1.enabled = true;
			}
			animator1.runtimeAnimatorController = BlResourcesLoader.Instance.Load("Christmas_Box.controller") as RuntimeAnimatorController;
			boxTransform.localPosition = new Vector3(0.0f, -0.1f, 0.0f);
			
		}
		
		if(boxLightTransform == null) {
			GameObject obj = new GameObject();
			boxLightTransform = obj.GetComponent<Transform>();
			boxLightTransform.SetParent(transform);
			boxLightTransform.name = "Drone Box Light";
			
			rendererBoxLight = boxLightTransform.gameObject.AddComponent<SpriteRenderer>();
			rendererBoxLight.sortingLayerName = "Drone";
		}
		boxLightTransform.localPosition = Vector2.zero;
		rendererBoxLight.sprite = spriteBoxLight;
		rendererBoxLight.transform.localPosition = BlVector2Helper.Create(0, 0);
		// The box light starts fully transparent; OpenBox fades it in and out.
		rendererBoxLight.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
		
		
		// Shadow
		if(shadowTransform == null) {			
			GameObject obj = new GameObject();
			shadowTransform = obj.GetComponent<Transform>();
			shadowTransform.SetParent(transform);
			shadowTransform.name = "Drone Shadow";
			
			rendererShadow = shadowTransform.gameObject.AddComponent<SpriteRenderer>();
			rendererShadow.sortingLayerName = "Drone";
			rendererShadow.sprite = spriteShadow;
			
			// Offset and scale are applied only when the shadow is first created.
			rendererShadow.transform.localPosition = rendererShadow.transform.localPosition.MoveY(-0.3f);
			rendererShadow.transform.localScale = BlVector3Helper.Create(0.8f, 0.8f, 1);
		}
		shadowTransform.localPosition = Vector2.zero;
		rendererShadow.color = BlColorHelper.Create(1f, 1f, 1f, 1f);
		
		// A higher sortingOrder draws on top: root 100, body 90, light 85, box 80, shadow 70. The
		// first call needs a SpriteRenderer on the drone object itself.
		GetComponent<SpriteRenderer>().sortingOrder                        = 100;
		bodyTransfrom.GetComponent<SpriteRenderer>().sortingOrder          = 90;
		boxLightTransform.GetComponent<SpriteRenderer>().sortingOrder      = 85;
		boxTransform.GetComponent<SpriteRenderer>().sortingOrder           = 80;
		shadowTransform.GetComponent<SpriteRenderer>().sortingOrder        = 70;
		
		playTime = 0f;
		waitingForAppearanceTime = 0f;
		
		// The drone stays in None, moving nowhere, until Appear chooses a state.
		state            = State.None;
		dustObject       = null;
		hasPresent       = true;
		// Cached for the BattleInputValid check made on every tap test.
		this.scenePlayManager = TZSceneHelper.Scene();
	}
	
	/// <summary>
	/// DropBox detaches the box and light so they stay behind while the drone flies off.
	/// Reattaching them before the drone goes back to the pool keeps them with the object for its
	/// next OnStart.
	/// </summary>
	virtual public void ReturnMemory() {
		boxTransform.SetParent(transform);
		boxLightTransform.SetParent(transform);
		if(dustObject != null) {
			BlSingletonMonoBehaviourObject<DroneManager>.Instance.DustReturn(dustObject);
		}
		BlSingletonMonoBehaviourObject<DroneManager>.Instance.DroneReturn(this.gameObject);
	}
	
	/// <summary>
	/// A square 1.4 units wide centred on the drone. For example, a drone at (2, 3) gives x from
	/// 1.3 to 2.7 and y from 2.3 to 3.7.
	/// </summary>
	BlRect2D TouchRect() {
		float w = 0.7f;
		return BlRect2D.Create(transform.position.x - w, transform.position.y - w, w * 2, w * 2);
	}
	
	// Update is called once per frame
	public void OnUpdate() {
		// Taps count only for Play drones that still carry a present and only while both input
		// checks pass. Any pressed touch inside TouchRect enters DropBox, whatever the current
		// state.
		if (source == Source.Play && hasPresent && BlSingleton<BlInputManager>.Instance.Valid() && scenePlayManager.BattleInputValid()) {
			List<BlInputUnit> list = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
			for (int i = 0, count = list.Count; i < count; i++) {
				if(TouchRect().Include(list[i].RecordCurrent().PositionWorldCoordinate()) == true) {
					TZAnalyticsManager.LogDroneClicked();
					State_Set(State.DropBox);
				}
			}
		}

		// Both timers advance before the state dispatch. State_Set zeroes only playTime.
		playTime += Time.deltaTime;
		playFlowTime += Time.deltaTime;
		
		switch(this.state) {
			case State.WaitingForAppearance: {
				if(playTime >= waitingForAppearanceTime) {
					State_Set(State.AppearWithLinearMove);
				}
				break;
			}

			// Once a Play drone has used up its wander budget it leaves without paying out, and
			// the manager's appear timer restarts. Otherwise, after each 3 s segment, entering the
			// same state again moves to the next segment.
			case State.AppearWithBezierCurve: {
				if(source == Source.Play && playFlowTime >= waitingForAppearanceTime) {
					BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetDroneAppearTime();
					Disappear();
				} else if (playTime >= appearPlayTime) {
					if (source == Source.Play) {
						State_Set(State.AppearWithBezierCurve);
					} else {
						State_Set(State.StandBy);
					}
				} else {
					// The curve is sampled with the segment duration and the elapsed time.
					transform.position = bezierCurve.Position(appearPlayTime, playTime);
				}
				break;
			}
			
			// Linear path: for example, appear (0,0), target (3,6) at playTime 1.5 s gives ratio
			// 0.5 and position (1.5,3). At the end the drone snaps to the target, so frame
			// overshoot is dropped.
			case State.AppearWithLinearMove: {
				if(playTime >= appearPlayTime) {
					transform.position = targetPosition;
					
					if(source == Source.Play) {
						State_Set(State.Move_Circular);
					} else {
						State_Set(State.StandBy);
					}
				} else {
					transform.position = appearPosition + (targetPosition - appearPosition) * (playTime / appearPlayTime);
				}
				break;
			}
			
			case State.OutOfScreen: {
				if(playTime >= appearPlayTime) {
					transform.position = targetPosition;
					State_Set(State.Finished);
				} else {
					transform.position  = bezierCurve.Position(appearPlayTime, playTime);
					// Box alpha is 1 - 2t/3, so it reaches 0 at 1.5 s, halfway along the exit
					// curve.
					rendererBox.color = BlColorHelper.Create(1f, 1f, 1f, 1f - (playTime / appearPlayTime) * 2);
				}
				break;
			}

			// Over 0.5 s the box falls 0.8 units below the drone and shrinks to 70 %. At 0.25 s,
			// for example, it is 0.4 lower at scale 0.85.
			case State.DropBox: {
				if(playTime >= boxDropPlayTime) {
					// Unparenting leaves the opened box and its light where they fell while the
					// drone leaves. ReturnMemory attaches them again.
					boxTransform.SetParent(null);
					boxLightTransform.SetParent(null);
					if(ChristmasEventManager.IsEventActivated) {
						Destroy(rendererBox.GetComponent<Animator>());				
					}
					
					rendererBox.sprite = spriteBox[1];
					
					// A pooled dust effect is parented to the box, and ReturnMemory hands it back.
					dustObject = BlSingletonMonoBehaviourObject<DroneManager>.Instance.DustRequest();
					dustObject.transform.SetParent(boxTransform);
					dustObject.transform.localPosition = Vector3.zero;
					
					State_Set(State.OpenBox);
				} else {
					boxTransform.localPosition = BlVector3Helper.Create(0, playTime / boxDropPlayTime * -0.8f, 0);
					boxTransform.localScale    = BlVector3Helper.Create(1f - ((playTime / boxDropPlayTime) * 0.3f), 1f - ((playTime / boxDropPlayTime) * 0.3f), 1);
				}
				break;
			}
			
			// Light alpha is sin(t/0.3·180°): 0 at the start, 1 at 0.15 s and 0 again at 0.3 s.
			case State.OpenBox: {
				if(playTime >= boxOpenPlayTime) {
					if(ChristmasEventManager.IsEventActivated) {
						Destroy(rendererBox.GetComponent<Animator>());	
						
					}
					
					rendererBox.sprite = spriteBox[1];
					rendererBoxLight.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
					
					// Starts the exit flight from the current position and resets playTime before
					// the reward spawns.
					Disappear();
					
					SendPresent();
					BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetDroneAppearTime();
				} else {
					rendererBoxLight.color = BlColorHelper.Create(1f, 1f, 1f, BlMath.SinWithDegree((playTime / boxOpenPlayTime) * 180));
					// Shadow alpha is divided by boxDropPlayTime, so over the 0.3 s of this state
					// it goes from 0.3 up to 0.6.
					rendererShadow.GetComponent<SpriteRenderer>().color = BlColorHelper.Create(1f, 1f, 1f, (playTime / boxDropPlayTime) * 0.5f + 0.3f);
				}
				break;
			}
			
			case State.StandBy: {
				if(playTime >= standByTime) {
					State_Set(State.DropBox);
				}
				break;
			}
		}
	}
	
	public void OnUpdatePause() {
		pauseProcessor.OnUpdatePause();
	}
	
	public void OnUpdateResume() {
		pauseProcessor.OnUpdateResume();
	}
	
	/// <summary>
	/// Pays out the present at the drone's current position. Each hero-skill present has two paths.
	/// If that hero's gnb_heroes_opened flag is false, it adds a timed effect and an icon. If the
	/// flag is true, it triggers the hero's own skill, or, when that skill is already in use,
	/// switches the present to Enzyme and calls SendPresent again.
	/// </summary>
	void SendPresent() {
		switch(present) {
			case Present.Enzyme: {
				// The reward is split into three pops that share the exponent; for example, 9.0
				// with exponent 2 gives three pops of 3.0 with exponent 2.
				int  cycle     = 3;
				
				for (int i = 0; i < cycle; i++) {
					TZSceneHelper.Scene().coinManager.
						Enzyme_GenerateWithPopping(transform.position, 
								                   ((float)presentAdditionalInfoArray[0] / cycle), 
							                       (int)presentAdditionalInfoArray[1],							                       
							                       true);
				}
				break;
			}
			
			case Present.Gold: {
				int  cycle     = 3;
				
				for (int i = 0; i < cycle; i++) {
					TZSceneHelper.Scene().coinManager.
						Gold_GenerateWithPopping(transform.position, 
						                         ((float)presentAdditionalInfoArray[0] / cycle), 
					                             (int)presentAdditionalInfoArray[1],
					                             true);
				}
			    break;
			}
			
			case Present.IncreaseHeroAttackDamageMultiplier: {
				GameSaveDataGNBHeroes hero         = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes;
				// Flags at indices 2 to 5 select the path for the four hero presents; the fourth
				// argument to skillIconManager.Add counts 1 to 4 in the same order.
				if((bool)hero.gnb_heroes_opened[2] == false) {
					HeroDataTableSkillRecord attackRecord = BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Amy, 1);
					float durationTime                    = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardDecreaseHeroAttackInterval).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(HeroSkill.Type.IncreaseHeroAttackDamageMultiplier, durationTime, attackRecord.value);

					TZSceneHelper.Scene().skillIconManager.Add(HeroSkill.Type.IncreaseHeroAttackDamageMultiplier, 1, durationTime);
				} else {
					if(TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Amy).skill.state == HeroSkill.State.UsingSkill) {
						// The Enzyme fallback reads presentAdditionalInfoArray as a float and int
						// pair, so these presents need that pair too.
						present = Present.Enzyme;
						SendPresent();
					} else {
						// 보너스가 적용되며 오히려 적용되지 않고 종료되는 버그가 있어 백업을 한다.
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Amy).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Amy).skill.Use();						
					}
				}
				break;
			}
			
			case Present.IncreaseHeroCriticalChance: {
				GameSaveDataGNBHeroes hero     = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes;
				if((bool)hero.gnb_heroes_opened[3] == false) {
					HeroDataTableSkillRecord kurtRecord = BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Kurt, 1);

					float durationTime = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardIncreaseHeroCriticalChance).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(HeroSkill.Type.IncreaseHeroCriticalChance, durationTime, kurtRecord.value);

					TZSceneHelper.Scene().skillIconManager.Add(HeroSkill.Type.IncreaseHeroCriticalChance, 2, durationTime);
				} else {
					if(TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Kurt).skill.state == HeroSkill.State.UsingSkill) {
						present = Present.Enzyme;
						SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Kurt).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Kurt).skill.Use();						
					}
				}
				break;
			}
			
			case Present.IncreaseHeroPenetrationChance: {
				GameSaveDataGNBHeroes hero     = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes;
				if((bool)hero.gnb_heroes_opened[4] == false) {
					HeroDataTableSkillRecord edRecord = BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Ed, 1);

					float durationTime = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardIncreaseHeroPenetrationChance).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(HeroSkill.Type.IncreaseHeroPenetrationChance, durationTime, edRecord.value);

					TZSceneHelper.Scene().skillIconManager.Add(HeroSkill.Type.IncreaseHeroPenetrationChance, 3, durationTime);
				} else {
					if(TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Ed).skill.state == HeroSkill.State.UsingSkill) {
						present = Present.Enzyme;
						SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Ed).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Ed).skill.Use();						
					}
				}
				break;
			}
			
			case Present.GenerateEnzymesWhenTapping: {
				GameSaveDataGNBHeroes hero     = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes;
				if((bool)hero.gnb_heroes_opened[5] == false) {
					HeroDataTableSkillRecord larryRecord = BlSingleton<HeroDataTableSkill>.Instance.Get(HeroScriptData.Identifier.Larry, 1);
					// Value is the wave's minimum reward times (record value + 1). For example,
					// 100 with a record value of 0.5 gives 150, kept with the wave's minimum
					// exponent.
					float  enzymeValue                  = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue * (larryRecord.value +1.0f);
					int    enzymeExponent               = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;

					float durationTime = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardGenerateEnzymesWhenTapping).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(HeroSkill.Type.GenerateEnzymesWhenTapping, durationTime, (double)enzymeValue, enzymeExponent);

					TZSceneHelper.Scene().skillIconManager.Add(HeroSkill.Type.GenerateEnzymesWhenTapping, 4, durationTime);
				} else {
					if(TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Larry).skill.state == HeroSkill.State.UsingSkill) {
								present = Present.Enzyme;
								SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Larry).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Larry).skill.Use();						
					}
				}
				break;
			}
			
			// Ad presents spawn nothing; they open a reward popup with the value
			// ExpMarkDataTable.GetValue computes from the float and int pair.
			case Present.EnzymeWithAd: {
				UIPopupManager.CreateRewardPopup(DroneAdRewardType.Enzyme, BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
				break;
			}
			
			case Present.GoldWithAd: {
				UIPopupManager.CreateRewardPopup(DroneAdRewardType.Gold, BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
				break;
			}
			
			case Present.CrystalWidthAd: {
				UIPopupManager.CreateRewardPopup(DroneAdRewardType.Crystal, BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
				break;
			}

			// Element 0 is truncated to int and split into five pops, with the remainder added to
			// the last. For example, 23 gives rest 3 and portion 4, so the pops are 4, 4, 4, 4 and
			// 7; an amount of 0 gives five pops of 0.
			case Present.Crystal: {
				int generateCycle    = 5;	
				int generateAmount   = (int)((float)presentAdditionalInfoArray[0]);
				int portionQuantity  = 0;
				int restQuantity     = 0;
				
				restQuantity         = generateAmount % generateCycle;
				generateAmount      -= restQuantity;
				portionQuantity      = generateAmount / generateCycle;
				
				for (int i = 0; i < generateCycle; i++) {
					if(i != (generateCycle - 1)) {
						TZSceneHelper.Scene().coinManager.Crystal_GenerateWithPopping(transform.position, portionQuantity, 0, true);
					} else {
						TZSceneHelper.Scene().coinManager.Crystal_GenerateWithPopping(transform.position, portionQuantity + restQuantity, 0, true);
					}
				}
				TZSceneHelper.Scene().coinManager.uiCrystalController.FadeIn();
				break;
			}
		}
	}
	
	/// <summary>
	/// Every call zeroes playTime first, so each timed state measures from its own entry. States
	/// without a case here only get the timer reset.
	/// </summary>
	void State_Set(State newState) {
		state = newState;
		playTime = 0f;
		
		switch(state) {			
			// With ten segments the index runs from 0 to 9. The eleventh entry calls Disappear,
			// which enters State_Set again with OutOfScreen.
			case State.AppearWithBezierCurve: {
				bezierCurveIndex++;

				if(bezierCurveIndex >= bezierCurveTotalCycleCount) {
					Disappear();
				} else {
					bezierCurve          = new BlBezierCurve(bezierCurvePositionArray[bezierCurveIndex * 4], 
						                                     bezierCurvePositionArray[bezierCurveIndex * 4 + 1],
						                                     bezierCurvePositionArray[bezierCurveIndex * 4 + 2],
						                                     bezierCurvePositionArray[bezierCurveIndex * 4 + 3]);
				}
				break;
			}
			
			// Runs when a tap or StandBy releases the box. It records statistics and sends a
			// message event chosen by source and present; only Play adds to the clicked count.
			case State.DropBox: {
				if(source == Source.Play) {
					BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetNPCClickedCount(1);
				}
				
				switch(present) {
					case Present.Enzyme: {
						if(source == Source.Play) {
							BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCEnzyme(BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Enzyme, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						}
						else if(source == Source.Item) {
							BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetAcquiredItemEnzyme(BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
						} else if(source == Source.SNS) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Gift_Enzyme, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						} else if(source == Source.DeeplinkGift) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Deeplink_Enzyme, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						}
						break;
					}
						
					case Present.Gold: {						
						if(source == Source.Play) {
							double value = BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
							BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetGainedGold(value);
							BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCGold(value);
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Gold, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						}
						else if(source == Source.Item) {							
							BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetAcquiredItemGold(BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
						} else if(source == Source.SNS) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Gift_Gold, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						} else if(source == Source.DeeplinkGift) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Deeplink_Gold, (double)(float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]);
						}
						break;
					}
						
					case Present.Crystal: {
						if(source == Source.SNS) {
							// Crystal amounts are sent as the float truncated to int.
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Gift_Crystal, (int)(float)presentAdditionalInfoArray[0]);
						} else if(source == Source.LikeReward) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.LikeReward, (int)(float)presentAdditionalInfoArray[0]);
						} else if(source == Source.DeeplinkGift) {
							TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Deeplink_Crystal, (int)(float)presentAdditionalInfoArray[0]);
						}
						break;
					}
				}
		
				// Switching the sprite and clearing hasPresent here, on entry, stops later taps
				// from entering DropBox again.
				rendererBody.sprite = spriteBody[1];
				hasPresent = false;
				break;
			}
			
			case State.StandBy: {				
				break;
			}
			
			case State.OutOfScreen: {
				break;
			}
			
			case State.Finished: {
				break;
			}
		}
	}
	
	/// <summary>
	/// Stores only the source and target. It starts no state and builds no path.
	/// </summary>
	public void Activate(Source source, Vector3 appearPosition, Vector3 targetPosition) {
		this.source = source;
		this.targetPosition = targetPosition;
	}
	
	/// <summary>
	/// Sets up a flight and picks its first state. boxTransform must already exist, so OnStart has
	/// to run first, and the scale reset undoes DropBox's shrink.
	/// </summary>
	public void Appear(Source source, Vector3 appearPosition, Vector3 targetPosition, float waitingTime, Present present, params object[] presentAdditionalInfo) {
		this.source = source;
		this.present = present;
		this.presentAdditionalInfoArray = presentAdditionalInfo;
		
		this.appearPosition = appearPosition;
		this.targetPosition = targetPosition;
		
		boxTransform.localScale = Vector3.one;
		
		switch(source) {
			case Source.Play: {
				// The screen edges are scaled toward the world origin; for example, left -5 and
				// right 5 give x from -4 to 4.
				BlRect2D        screenRect        = BlScreenCoordinate2D.RectWorldCoordinate();
				float           minX              = screenRect.Left()   * 0.8f;
				float           maxX              = screenRect.Right()  * 0.8f;
				float           minY              = screenRect.Bottom() * 0.2f;
				float           maxY              = screenRect.Top()    * 0.6f;
				
				int             cycleCount        = 10;
				Vector2         startPoint        = appearPosition.ToVector2();
				Vector2         p2, p3, p4;
				
				bezierCurvePositionArray          = new Vector2[cycleCount * 4];
				bezierCurveIndex                  = -1;
				bezierCurveTotalCycleCount        = cycleCount;
				
				// Builds ten random cubic segments, each starting at the previous segment's end
				// point, so the path stays continuous.
				for (int i = 0; i < cycleCount; i++) {
					p2 = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), 
					                            UnityEngine.Random.Range(minY, maxY));
					
					p3 = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), 
					                            UnityEngine.Random.Range(minY, maxY));
					
					p4 = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), 
					                            UnityEngine.Random.Range(minY, maxY));
					
					// Writes the four control points into slots 4i to 4i+3.
					bezierCurvePositionArray.SetData(i * 4, startPoint, p2, p3, p4);
					
					startPoint = p4;
				}
				
				// For Play, waitingTime is the total wander budget measured by playFlowTime, not a
				// delay.
				playFlowTime = 0.0f;
				waitingForAppearanceTime = waitingTime;
				// The index is -1 here, so this entry builds segment 0.
				State_Set(State.AppearWithBezierCurve);
				break;
			}
				
			case Source.Item:
			case Source.SNS:
			case Source.LikeReward:
			// These sources build a curve through two random points anywhere on screen, but the
			// state they enter leads to the straight line from appearPosition to targetPosition.
			case Source.DeeplinkGift: {
				Vector3         p2                = appearPosition;
				Vector3         p3                = appearPosition;
				Vector3         p4                = targetPosition;
				
				p2                                = BlVector2Helper.Create(UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()), UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));
				p3                                = BlVector2Helper.Create(UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()), UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));
				
				bezierCurve         = new BlBezierCurve(appearPosition, p2, p3, p4);
				
				State_Set(State.WaitingForAppearance);
				
				// The position and delay are set after State_Set, which does nothing for
				// WaitingForAppearance, so the order does not matter here.
				transform.position  = appearPosition;
				waitingForAppearanceTime = waitingTime;
				break;
			}
		}
	}
	
	/// <summary>
	/// Sends the drone off along a curve from its current position through two random screen points
	/// to the fixed point (5,7). That point is also stored as targetPosition, so OutOfScreen ends
	/// exactly there. It resets playTime through State_Set, so the exit always lasts
	/// appearPlayTime.
	/// </summary>
	public void Disappear() {
		Vector2     center    = BlVector2Helper.Create(5f, 7f);
		
		Vector3     p2        = transform.position;
		Vector3     p3        = transform.position;
		Vector3     p4        = center;
		
		targetPosition        = center;
		
		p2                    = BlVector2Helper.Create(UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()), UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));
		p3                    = BlVector2Helper.Create(UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()), UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));
		
		bezierCurve           = new BlBezierCurve(transform.position, p2, p3, p4);
		
		State_Set(State.OutOfScreen);
	}
	
	
	/// <summary>
	/// Returns the enum values of the nine presents as ints; Crystal and Max are excluded.
	/// </summary>
	static public List<int> PresentList() {
		int[] present = new int[]{Present.Enzyme.ToInt(),
			                      Present.Gold.ToInt(),
			                      Present.IncreaseHeroAttackDamageMultiplier.ToInt(),
			                      Present.IncreaseHeroCriticalChance.ToInt(),
			                      Present.IncreaseHeroPenetrationChance.ToInt(),
			                      Present.GenerateEnzymesWhenTapping.ToInt(),
			                      Present.EnzymeWithAd.ToInt(),
			                      Present.GoldWithAd.ToInt(),
			                      Present.CrystalWidthAd.ToInt()};
		
		return present.ToList();
	}
	
	/// <summary>
	/// Only the three ad-based presents, as ints.
	/// </summary>
	static public List<int> PresentListWithAd() {
		int[] present = new int[]{Present.EnzymeWithAd.ToInt(),
			                      Present.GoldWithAd.ToInt(),
			                      Present.CrystalWidthAd.ToInt()};
		
		return present.ToList();
	}
}
