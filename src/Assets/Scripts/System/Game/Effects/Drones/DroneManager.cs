/*
 * Pools drone and dust objects, spawns drones that fly in from above the screen edges, ticks them
 * every frame and returns finished ones to their pools. WakeUp must run before any request,
 * because it picks the drone prefab and fills the "Drone Dust", "Drone" and "PictureDrone" pools
 * that DroneRequest and DustRequest pull from by name. OnUpdate advances two timers that
 * CreateRewardDrone reads to decide when a free Play drone appears and what it carries. Every
 * spawn path adds its controller to droneControllerList, which UpdateDrone ticks and
 * RemoveDroneFinished prunes. The drone sound starts when a drone is requested into an empty list
 * and is stopped once the list empties again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DroneManager : BlSingletonMonoBehaviourObject<DroneManager> {
	public GameObject dronePrefab = null;

	/// <summary>
	/// Seconds since the last ResetDroneAppearTime, compared against
	/// PlayDroneAppearenceIntervalTime. Nothing in this class resets it after a spawn, so once the
	/// interval passes, the spawn roll repeats every frame while no Play drone exists.
	/// </summary>
	private float droneAppearWaitingTime = 0.0f;

	/// <summary>
	/// Seconds since the last ResetAdDroneNotAppearTime; once it reaches PlayDroneAdInterval times
	/// 60, CreateRewardDrone spawns a drone without rolling.
	/// </summary>
	private float droneAdNotAppearTime = 0.0f;
	
	#region Member Variables

	/// <summary>
	/// Live drones of every source. Each entry was taken from a pool and goes back through
	/// ReturnMemory when it leaves the list.
	/// </summary>
	private List<DroneController> droneControllerList = new List<DroneController>();

	#endregion Member Variables
	
	#region Member Functions
	
	protected override void OnStart() {
		// Set at start so the base class also drives this object while the game is paused.
		CallUpdateWhenPaused = true;
	}

	/// <summary>
	/// Returns every drone to its pool whatever its state, unlike RemoveDroneFinished, which
	/// returns only finished ones.
	/// </summary>
	public void ReleaseAllDrones() {
		for(int i = 0; i < droneControllerList.Count; i++) {
			DroneController drone = droneControllerList[i];
			drone.ReturnMemory();
		}
		droneControllerList.Clear();

		// The list was just cleared, so this check always passes and both drone sounds stop.
		if (false == CheckActive()) {
			BlSoundManager.Instance.Stop("item_drone(-8d).wav");
			BlSoundManager.Instance.Stop("UI_item_Christmas_drone.wav");
		}
	}

	/// <summary>
	/// Must run before InitializeMemoryPool, which instantiates dronePrefab; the Christmas prefab
	/// is chosen only while the event is active.
	/// </summary>
	public void WakeUp() {
		if (false == ChristmasEventManager.IsEventActivated) {
			dronePrefab = Resources.Load ("Object/Drone/_Prefab/Drone") as GameObject;
		} else {
			dronePrefab = Resources.Load ("Object/Drone/_Prefab/DroneChristmas") as GameObject;
		}

		// Creates 15 dust objects and 15 drones. The whole call is skipped once a "Drone Dust"
		// pool exists, so a later WakeUp with a different prefab does not rebuild the "Drone"
		// pool.
		InitializeMemoryPool(15);
		// This pool has no existence check, so each WakeUp adds another PictureDrone template.
		InitializePrafabMemoryPool(BlResourcesLoader.Instance.Load("PictureDrone.prefab") as GameObject, "PictureDrone", 5);
	}
	
	public void RequestPlayDrone(DroneController.Present present, float amount, int amountExponent) {		
		BlRect2D rect = BlScreenCoordinate2D.RectWorldCoordinate();
		
		float droneWidth = (rect.size.x * 0.8f / 10.0f);
		float offset = rect.Left() + (rect.size.x * 0.15f);
		
		Vector2 position = BlVector2Helper.Create(offset + droneWidth * 4, 3.0f);
		Vector2 relativePosition = position * 3.0f;

		GameObject droneGameObject = DroneRequest("Drone");
		DroneController controller = droneGameObject.GetComponent<DroneController>();
			
		// A dice roll against 50 picks the left or right side. With int arguments, Random.Range(1,
		// 2) returns 1, so the start point is one unit left of or right of the screen and one unit
		// above its top.
		if (BlRandomHelper.RollDice(100) < 50) {
			relativePosition = BlVector2Helper.Create(rect.Left() - Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
		}
		else {
			relativePosition = BlVector2Helper.Create(rect.Right() + Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
		}

		// The target lies in the middle 60% of the width and between 60% and 90% of the height
		// from the bottom. For example, a rect 10 wide with its left edge at -5 gives an x between
		// -3 and 3.
		position = BlVector2Helper.Create(Random.Range(rect.Left() + rect.size.x * 0.2f, rect.Left() + rect.size.x * 0.8f),
		                                  Random.Range(rect.Bottom() + rect.size.y * 0.6f, rect.Bottom() + rect.size.y * 0.9f));
		
		droneControllerList.Add(controller);
		
		// OnStart resets the controller before Appear hands it its route, lifetime and reward.
		controller.OnStart();
		controller.Appear(
			DroneController.Source.Play, 
			relativePosition, 
			position, 
			(float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneLifeTime).value,
			present,
			new object[]{ amount, amountExponent });

		// Places the drone at its start point after Appear, so the first rendered frame shows it
		// off-screen.
		controller.transform.position = relativePosition;
	}

	/// <summary>
	/// Spawns one SNS-source drone from the "PictureDrone" pool. Its target band stops at 80% of
	/// the height, not 90%.
	/// </summary>
	public void RequestGiftDrones(DroneController.Present present, float amount, int amountExponent, Sprite profilePicture) {		
		BlRect2D rect = BlScreenCoordinate2D.RectWorldCoordinate();

		Vector2 position;
		Vector2 relativePosition;
		
		GameObject droneGameObject = DroneRequest("PictureDrone");
		PictureDroneController controller = droneGameObject.GetComponent<PictureDroneController>();
				
		if (BlRandomHelper.RollDice(100) < 50) {
			relativePosition = BlVector2Helper.Create(rect.Left() - Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
		}
		else {
			relativePosition = BlVector2Helper.Create(rect.Right() + Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
		}
		
		position = BlVector2Helper.Create(Random.Range(rect.Left() + rect.size.x * 0.2f, rect.Left() + rect.size.x * 0.8f),
		                                  Random.Range(rect.Bottom() + rect.size.y * 0.6f, rect.Bottom() + rect.size.y * 0.8f));
		
		droneControllerList.Add(controller);

		// Must be set before OnStart, because PictureDroneController.OnStart copies it into the
		// profile sprite renderer.
		controller.profilePicture = profilePicture;
		
		controller.OnStart();
		controller.Appear(
			DroneController.Source.SNS, 
			relativePosition,
			position, 
			0.5f,
			present,
			new object[]{ amount, amountExponent });
	}

	/// <summary>
	/// Item drones default to ten; like-reward and deeplink-gift drones always come singly.
	/// </summary>
	public void RequestItemDrones(DroneController.Present present, float amount, int amountExponent, int droneCount = 10) {
		RequestStraightDropBoxDrone(DroneController.Source.Item, present, amount, amountExponent, droneCount);
	}

	public void RequestLikeRewardDrones(DroneController.Present present, float amount, int amountExponent) {
		RequestStraightDropBoxDrone(DroneController.Source.LikeReward, present, amount, amountExponent, 1);
	}

	public void RequestDeeplinkGiftDrones(DroneController.Present present, float amount, int amountExponent) {
		RequestStraightDropBoxDrone(DroneController.Source.DeeplinkGift, present, amount, amountExponent, 1);
	}

	/// <summary>
	/// Spawns droneCount drones that share one reward. Each gets amount / droneCount at the same
	/// exponent, so 50 split over 10 drones gives 5 each. A count of 0 runs no iteration and
	/// divides nothing.
	/// </summary>
	private void RequestStraightDropBoxDrone(DroneController.Source source, DroneController.Present present, float amount, int amountExponent, int droneCount = 10) {
		BlRect2D rect = BlScreenCoordinate2D.RectWorldCoordinate();

		for (int i = 0; i < droneCount; i++) {
			float droneWidth = (rect.size.x * 0.8f / droneCount);
			float offset = rect.Left() + (rect.size.x * 0.15f);
			
			Vector2 position = BlVector2Helper.Create(offset + droneWidth * i, 3.0f);
			Vector2 relativePosition = position * 3.0f;
			
			GameObject droneGameObject = DroneRequest("Drone");
			DroneController controller = droneGameObject.GetComponent<DroneController>();
			
			if (BlRandomHelper.RollDice(100) < 50) {
				relativePosition = BlVector2Helper.Create(rect.Left() - Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
			}
			else {
				relativePosition = BlVector2Helper.Create(rect.Right() + Random.Range(1, 2), rect.Top() + Random.Range(1, 2));
			}
			
			position = BlVector2Helper.Create(Random.Range(rect.Left() + rect.size.x * 0.2f, rect.Left() + rect.size.x * 0.8f),
			                                  Random.Range(rect.Bottom() + rect.size.y * 0.6f, rect.Bottom() + rect.size.y * 0.9f));
			
			droneControllerList.Add(controller);
			
			controller.OnStart();
			controller.Appear(
				source, 
				relativePosition, 
				position, 
				i * 0.1f, 
				present,
				new object[]{ amount / droneCount, amountExponent });
		}
	}

	/// <summary>
	/// Counts listed drones of any source or state, so a finished drone still counts until
	/// RemoveDroneFinished runs.
	/// </summary>
	public bool CheckActive() {
		if (0 < droneControllerList.Count) {
			return true;
		}
		return false;
	}

	public bool DroneWithAdvertisementNotAppearedForLimitedTime() {
		// For example, a table value of 5 makes this true after 300 accumulated seconds.
		if (BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAdInterval).value * 60.0f <= droneAdNotAppearTime) {
			return true;
		}
		return false;
	}

	public void ResetAdDroneNotAppearTime(bool bInitDroneAppearTime = false) {
		droneAdNotAppearTime = 0.0f;

		if (bInitDroneAppearTime) {
			ResetDroneAppearTime ();
		}
	}

	public void ResetDroneAppearTime() {
		droneAppearWaitingTime = 0.0f;
	}

	/// <summary>
	/// Gates in order: the appear interval has elapsed, and no Play drone is alive. Then the spawn
	/// is either forced by the ad timer or decided by a roll.
	/// </summary>
	private void CreateRewardDrone() {
		if (droneAppearWaitingTime < BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceIntervalTime).value) {
			return;
		}

		if (0 < DroneCount(DroneController.Source.Play)) {
			return;
		}
		
		// 광고를 일정시간 동안 보지 못했다면 무조건 공짜광고가 나온다.
		bool droneWithAdvertisementNotAppearedForLimitedTime = DroneWithAdvertisementNotAppearedForLimitedTime();
		
		// The roll passes when it is at most the scene probability plus the implant bonus scaled
		// by 100. A probability of 20 with a bonus of 0.05 gives a threshold of 25.
		if (droneWithAdvertisementNotAppearedForLimitedTime || (BlRandomHelper.RollDice(100) <= TZSceneHelper.Scene().droneProbability + BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.NPC_AppearanceProbability) * 100.0f)) {
			int	 present = DroneController.Present.Enzyme.ToInt();
			float amount = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue * (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardEnzymeMultiplier).value;
			int amountExponent = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
			
			bool			bPresentForcedSetup = false;

			bool isAdReady = BlSingleton<TZAdvertiseManager>.Instance.AdvertisementForDroneRewardIsReady ();
			// The present is forced only when the ad timer has run out and an ad is ready. It is
			// drawn from table entries that offer an ad; if none is found, the random draw below
			// runs instead.
			if (droneWithAdvertisementNotAppearedForLimitedTime && isAdReady) {
				var droneWithRandomWithOnlyAvailableAd = BlSingleton<DroneDataTable>.Instance.GetRandomWithOnlyAvailableAd();
				if (null != droneWithRandomWithOnlyAvailableAd) {
					present = droneWithRandomWithOnlyAvailableAd.present;
					bPresentForcedSetup = true;
				}
				else {
					bPresentForcedSetup = false;
				}
			}

			if (false == bPresentForcedSetup) {
				List<int> withoutAdPresents	= DroneController.PresentList();
				List<int> withAdPresents 	= DroneController.PresentListWithAd();
				// Redraws until the present is in PresentList and, if it is also in
				// PresentListWithAd, an ad is ready.
				do {
					present = BlSingleton<DroneDataTable>.Instance.GetRandom().present;

					if (withAdPresents.Contains(present) && !isAdReady) {
						continue;
					}

					if (!withoutAdPresents.Contains(present)) {
						continue;
					}

					break;
				} while(true);
			}

			// Recomputes the reward for the chosen present, replacing the Enzyme values set above.
			switch ((DroneController.Present)present) {
				case DroneController.Present.Enzyme: {
					amount = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue * (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardEnzymeMultiplier).value;
					amountExponent = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;		
				}
					break;
					
				case DroneController.Present.Gold: {
					double goldPerTap = UIMineManager.Instance.GenerateGoldPerTap;
					// The gold reward is split into a mantissa and a power of ten, so amount times
					// 10^amountExponent reproduces reward.
					double reward = goldPerTap * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardGoldMultiplier).value;
					amountExponent = BlSingleton<ExpMarkDataTable>.Instance.Exponent(reward);
					amount = (float)(reward / System.Math.Pow(10.0, amountExponent));
				}
					break;
					
				case DroneController.Present.EnzymeWithAd: {
					amount = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue * (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardEnzymeWithAdMultiplier).value;
					amountExponent = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
				}
					break;
					
				case DroneController.Present.GoldWithAd: {
					double goldPerTap = UIMineManager.Instance.GenerateGoldPerTap;
					double reward = goldPerTap * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardGoldWithAdMultiplier).value;
					amountExponent = BlSingleton<ExpMarkDataTable>.Instance.Exponent(reward);
					amount = (float)(reward / System.Math.Pow(10.0, amountExponent));
				}
					break;
					
				case DroneController.Present.CrystalWidthAd: {
					// Crystals are a flat table amount with exponent 0.
					amount = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardCrystalWithAdAmount).value;
					amountExponent = 0;
				}
					break;
				// These presents keep the Enzyme amount computed before the switch.
				case DroneController.Present.IncreaseHeroAttackDamageMultiplier:
				case DroneController.Present.IncreaseHeroCriticalChance:
				case DroneController.Present.IncreaseHeroPenetrationChance:
				case DroneController.Present.GenerateEnzymesWhenTapping:
					break;

				default: {
						// Any other present falls back to Enzyme and keeps the Enzyme amount
						// computed before the switch.
						present = DroneController.Present.Enzyme.ToInt();
				}
					break;
			}

			TZAnalyticsManager.LogDroneAppear();

			RequestPlayDrone((DroneController.Present)present, amount, amountExponent);
		}
	}

	/// <summary>
	/// Caches the count. Drones leave the list only in RemoveDroneFinished, which runs after this
	/// loop.
	/// </summary>
	private void UpdateDrone() {
		for(int i = 0, droneCount = droneControllerList.Count; i < droneCount; i++) {
			droneControllerList[i].OnUpdate();
		}
	}
	
	private void RemoveDroneFinished() {
		for(int i = 0; i < droneControllerList.Count; i++) {
			DroneController drone = droneControllerList[i];
			if (DroneController.State.Finished == drone.state) {
				drone.ReturnMemory ();
				droneControllerList.Remove (drone);

				// Steps back because Remove shifted the next drone into slot i; without this, that
				// drone would be skipped for the frame.
				i -= 1;

				// Stops the sounds as soon as the last drone is removed.
				if (false == CheckActive()) {
					BlSoundManager.Instance.Stop("item_drone(-8d).wav");
					BlSoundManager.Instance.Stop("UI_item_Christmas_drone.wav");
				}
			}
		}
	}
	
	protected override void OnUpdate() {
		// While the battle tutorial guide is valid, nothing runs, and both timers freeze.
		if (BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid()) {
			return;
		}

		// The timers advance even on frames when UpdateValid fails.
		droneAppearWaitingTime += Time.deltaTime;
		droneAdNotAppearTime += Time.deltaTime;

		// Spawning first, then ticking, then pruning means a drone that finishes this frame is
		// returned in the same frame.
		if (UpdateValid()) {			
			CreateRewardDrone();
			
			UpdateDrone();
			RemoveDroneFinished();
		}
	}
	
	protected override void OnUpdatePause() {
		for(int i = 0, droneCount = droneControllerList.Count; i < droneCount; i++) {
			droneControllerList[i].OnUpdatePause();
		}
	}
	
	protected override void OnUpdateResume() {
		for(int i = 0, droneCount = droneControllerList.Count; i < droneCount; i++) {
			droneControllerList[i].OnUpdateResume();
		}
	}
	
	/// <summary>
	/// Builds each pool from a hidden template registered with the pool manager and kept across
	/// scene loads. It requests initPoolCount copies and only then returns them all, leaving that
	/// many objects stocked.
	/// </summary>
	public void InitializeMemoryPool(int initPoolCount) {
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("Drone Dust")) {
			return;
		}

		GameObject tempDustDrone = (GameObject)GameObject.Instantiate(Resources.Load("dust02"), Vector3.zero, Quaternion.identity);
		
		List<GameObject> tempDustDroneList = new List<GameObject>();
		
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(tempDustDrone, "Drone Dust", true);
		int createCount= initPoolCount;
		GameObject.DontDestroyOnLoad(tempDustDrone);
		while(0 < createCount--) {
			GameObject dustDrone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(tempDustDrone);
			tempDustDroneList.Add(dustDrone);
			dustDrone.name = "Drone Dust";
		}
		for(int i = 0, poolSize = tempDustDroneList.Count; i < poolSize; i++) {
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(tempDustDroneList[i]);
		}
		
		tempDustDrone.SetActive(false);

		// The drone template is created at 10000 on both axes, far off-screen, before being
		// deactivated.
		GameObject tempDrone = (GameObject)GameObject.Instantiate(dronePrefab, 
			BlVector2Helper.Create(10000.0f),
			Quaternion.identity);
		
		List<GameObject> tempDroneList = new List<GameObject>();
		
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(tempDrone, "Drone", true);
		createCount= initPoolCount;
		GameObject.DontDestroyOnLoad(tempDrone);
		while(0 < createCount--) {
			GameObject drone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(tempDrone);
			tempDroneList.Add(drone);
			drone.name = "Drone";
		}
		for(int i = 0, poolSize = tempDroneList.Count; i < poolSize; i++) {
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(tempDroneList[i]);
		}
		
		tempDrone.SetActive(false);
	}
	
	/// <summary>
	/// The same stocking pattern as InitializeMemoryPool, for any prefab under objectName.
	/// </summary>
	public void InitializePrafabMemoryPool(GameObject prefab, string objectName, int initPoolCount) {
		GameObject tempDrone = (GameObject)GameObject.Instantiate(prefab, 
			BlVector2Helper.Create(10000.0f),
			Quaternion.identity);
		
		List<GameObject> tempDroneList = new List<GameObject>();
		
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(tempDrone, objectName, true);
		int createCount= initPoolCount;
		GameObject.DontDestroyOnLoad(tempDrone);
		while(0 < createCount--) {
			GameObject drone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(tempDrone);
			tempDroneList.Add(drone);
			drone.name = objectName;
		}
		for(int i = 0, poolSize = tempDroneList.Count; i < poolSize; i++) {
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(tempDroneList[i]);
		}
		
		tempDrone.SetActive(false);
	}
	
	public GameObject DustRequest() {
		GameObject dustDrone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("Drone Dust");
		return dustDrone;
	}
	
	public void DustReturn(GameObject dustObject) {
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(dustObject);
	}
	
	/// <summary>
	/// Starts the drone sound only when no drone is listed. Callers add the controller after this
	/// returns, so a batch of drones starts the sound once. The Christmas sound applies only to the
	/// "Drone" pool during the event.
	/// </summary>
	public GameObject DroneRequest(string objectName) {
		if (false == CheckActive ()) {
			if (true == ChristmasEventManager.IsEventActivated && 0 == objectName.CompareTo ("Drone")) {
				BlSingleton<TZSoundManager>.Instance.Play (BlAudioSource.Type.Effect, 5, "UI_item_Christmas_drone.wav", true);
			} else {
				BlSingleton<TZSoundManager>.Instance.Play (BlAudioSource.Type.Effect, 5, "item_drone(-8d).wav", true);
			}
		}

		GameObject drone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(objectName);
		return drone;
	}
	
	public void DroneReturn(GameObject drone) {
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(drone);
	}

	/// <summary>
	/// Counts the listed drones, finished or not, whose source matches. CreateRewardDrone uses this
	/// to allow only one Play drone at a time.
	/// </summary>
	public int DroneCount(DroneController.Source source)	{
		int count = 0;
		
		for(int i = 0, dronecount = droneControllerList.Count; i < dronecount; i++) {
			if (source == droneControllerList[i].source) {
				count++;
			}
		}
		
		return count;
	}

	public int DroneCount()	{
		return droneControllerList.Count;
	}
	
	#endregion Member Functions
}
