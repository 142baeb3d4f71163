using UnityEngine;
using System.Collections.Generic;

public class ZombieManager : BlMonoBehaviourObject
{
    [HideInInspector]
    public ZombieManagerScriptData script;

    public ZombieWaveManagerController waveManager;

    private BackgroundManager backgroundManager;

    private ZombieControllerList totalZombieControllerList
        = new ZombieControllerList();

    private bool doNotGenerate;

    private bool doNotUpdate;

    private int skipUpdateCount = 5;

    public HeroManager heroManager;

	protected override void OnStart()
	{
		script = transform.GetComponentInChildren<ZombieManagerScriptData>();

		GameObject waveManagerObject = Instantiate(script.zombieWaveManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		waveManager = waveManagerObject.GetComponentInChildren<ZombieWaveManagerController>();
		waveManager.zombieManager = this;
		waveManager.Delegator += ZombieWaveManagerControllerEventHandler;

		backgroundManager = FindObjectOfType<BackgroundManager>();

		doNotUpdate = false;
	}

	public void Prepare()
	{
		int index;

		int zombieControllerCount = totalZombieControllerList.Count;

		for (index = 0; index < zombieControllerCount; index++)
		{
			ZombieController zombieController = totalZombieControllerList[index];

			var animator = zombieController.GetComponentInChildren<Animator>();

			if (animator != null)
			{
				animator.runtimeAnimatorController = null;	// this will clear animator AnimationClip memory allocation
			}

			zombieController.factoryInfo = null;

			zombieController.spriteRenderer.sprite = null;
		}

		totalZombieControllerList.Clear();

		waveManager.Prepare();

		doNotGenerate = false;
		doNotUpdate = true;	// 씬 시작(=재시작)시에, 직전 프레임의 Update 로직이 호출 되어 MissingException 을 일으키는 것을 방지
	}

	protected override void OnLateUpdate()
	{
		// 씬 시작(=재시작)시에, 직전 프레임의 Update 로직이 호출 되어 Exception 을 일으키는 것을 방지, 즉시 스킵시켜주고, 정상 플로우로 복귀
		if (doNotUpdate)
		{
			doNotUpdate = false;
			return;
		}

		// Zombie Depth Sorting
		if (skipUpdateCount > 0)
		{
			skipUpdateCount--;
		}
		else
		{
			skipUpdateCount = 5;
			UpdateZombieDrawingOrder();
		}
	}

	public List<ZombieController> SortedZombieControllerList(Vector3 heroPosition)
	{
		List<ZombieController> sortedZombieControllerList = BlListExtension.Clone<ZombieController>(totalZombieControllerList);
		float heroPositionY = heroPosition.y;
		sortedZombieControllerList.Sort(delegate(ZombieController unit1, ZombieController unit2)
		                                {
											return Mathf.Abs(heroPositionY - (unit1.zombieTransform.position.y - unit1.zombieTransform.localScale.y)).CompareTo(Mathf.Abs(heroPositionY - (unit2.zombieTransform.position.y - unit2.zombieTransform.localScale.y)));
		                                });
		return sortedZombieControllerList;
	}
	
	public void SortZombieControllerList(Vector3 heroPosition)
	{
		float heroPositionY = heroPosition.y;
		totalZombieControllerList.Sort(delegate(ZombieController unit1, ZombieController unit2)
		                               {
			return Mathf.Abs(heroPositionY - (unit1.zombieTransform.position.y - unit1.zombieTransform.localScale.y)).CompareTo(Mathf.Abs(heroPositionY - (unit2.zombieTransform.position.y - unit2.zombieTransform.localScale.y)));
		});
	}

	// 좀비 드로잉 뎁스 재정렬
	public void UpdateZombieDrawingOrder()
	{
		if (totalZombieControllerList.Count <= 1)
			return;

		int drawingOrder = totalZombieControllerList.Count - 1;

		SortZombieControllerList(heroManager.Hero(0).PositionInMainCamera());	//게임플레이존 관련. 성능부하.
		
		int zombieControllerCount = totalZombieControllerList.Count;

		for (int index = 0; index < zombieControllerCount; index++)
		{
			ZombieController child = totalZombieControllerList[index];

			if (child.spriteRenderer == null)
				return;

			child.spriteRenderer.sortingOrder = drawingOrder--;
		}
	}

	// 좀비 관련 Event Handling.
	public void ZombieControllerEventHandler(ZombieController sender, ZombieController.Event zombieControllerEvent, System.Object data)
	{
		switch (zombieControllerEvent)
		{
			case ZombieController.Event.ReleaseMe:
				break;
		}
	}

	// 방치 보상 등을 위해서 한 번에 좀비 모두 해제하는 함수.
	public void ReleaseAllZombies()
	{
		// 1 이 set 되는 시점과, 각 zombieController 의 writeBattleLog 를 타는 시점에, 몬스터 파괴 로그를 찍고 있기 때문에, 히어로의 피로 파괴된 몬스터가 남는 버그들을 교정하려면, 여기서 문제시 되는 몬스터의 writeBattleLog 가 불리기 전에 1 을 set 해 주어야 함
		doNotGenerate = true;
		
		int i;

		int zombieControllerCount = totalZombieControllerList.Count;
		int releasedZombieCount = 0;

		for (i = 0; i < zombieControllerCount; i++)
		{
			ZombieController zombieController = totalZombieControllerList[i];

			if (zombieController.gameObject.activeInHierarchy == true)
			{
				BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Return(zombieController);

				EffectCapsuleManager.CurrentActiveEffectCapsuleManager.WillBeDestroyed(zombieController);
				releasedZombieCount++;
			}

			zombieController.initialized = false;
		}

		totalZombieControllerList.Clear();
	}

	// 좀비를 생성하는 함수.
	private void GenerateZombie(ZombieAttribute attribute)
	{
		// 메모리풀에서 좀비 요청
		ZombieController newZombieController = BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Request(attribute.zombieGraphicIdentifier);

		// Event Handler Setting 좀비 매니저와 Title Health Bar (StageClearPopup에서도 좀비 Event를 받아서 처리해야 함)
		newZombieController.Delegator += ZombieControllerEventHandler;
		newZombieController.Delegator += TZSceneHelper.Scene().GetZombieHealthBarController().ZombieControllerEventHandler;

		// 속성 대입
		newZombieController.attribute = attribute;
		newZombieController.health = attribute.TotalHealth();

		// 매니저 정보 복원
		newZombieController.factoryInfo = BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabFactoryInfo(attribute.zombieGraphicIdentifier);
		newZombieController.GetComponentInChildren<Animator>().runtimeAnimatorController = newZombieController.factoryInfo.animatorController;
		newZombieController.Shadow_Initialize(attribute.zombieGraphicIdentifier);
		newZombieController.HPBar_Initialize(attribute.zombieGraphicIdentifier);

		// 위치 설정
		Vector2 zombiePosition = new Vector2();

		// 카메라 사이즈에 의존하여 좀비를 생성하는 방식
		if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			zombiePosition.x = Random.Range(BlScreenCoordinate2D.RectWorldCoordinate().Center().x - backgroundManager.currentBackgroundController.script.zombieLimitPositionLeftFromCenter, BlScreenCoordinate2D.RectWorldCoordinate().Center().x + backgroundManager.currentBackgroundController.script.zombieLimitPositionRightFromCenter);
		}
		else
		{
			zombiePosition.x = BlScreenCoordinate2D.RectWorldCoordinate().Center().x;	// 특수한 좀비의 경우에는 항상 중앙에 스폰
		}

		zombiePosition.y = BlScreenCoordinate2D.RectWorldCoordinate().Top() - (BlScreenCoordinate2D.RectWorldCoordinate().size.y * Random.Range(waveManager.scriptData.zombieZoneHeightMin, waveManager.scriptData.zombieZoneHeightMax));

		newZombieController.zombieTransform.position = zombiePosition;

		// 크기 설정. 다시 설정해주지 않으면 이전 크기에 의존하여 계속 곱해짐.
		newZombieController.zombieTransform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 0.5f);
		
		newZombieController.zombieTransform.localScale = BlVector3Helper.Create(newZombieController.zombieTransform.localScale.x * attribute.relativeScale, newZombieController.zombieTransform.localScale.y * attribute.relativeScale , 1.0f);
		
		// 콜라이더의 크기 및 위치는 컨트롤러에 저장해놓은 값으로 변경
		newZombieController._collider2D.radius = newZombieController.factoryInfo.circleColliderRadius;
		newZombieController._collider2D.offset = newZombieController.factoryInfo.circleColliderOffset;
		
		// Idle 상태로 전환 (초기화 완료)
		newZombieController.Initialize();
		
		// 총 좀비 리스트에 추가
		totalZombieControllerList.AddZombie(newZombieController);
	}

    public void SortByDistanceToObject(Vector3 worldPosition)
    {
        // 2개 이하의 요소를 가졌을 때는 정렬하지 않음
        if(totalZombieControllerList.Count <= 1)
            return;
        
        totalZombieControllerList.Sort(
			delegate(ZombieController unit1, ZombieController unit2)
            {
                return (worldPosition - unit1.zombieTransform.position).sqrMagnitude.CompareTo((worldPosition - unit2.zombieTransform.position).sqrMagnitude);
            }
        );
    }

    /***********************/
    // Event Handling
    /***********************/
    public void ZombieWaveManagerControllerEventHandler(ZombieWaveManagerController sender, ZombieWaveManagerController.Event zombieWaveManagerControllerEvent, System.Object data)
    {
        switch(zombieWaveManagerControllerEvent)
        {
            case ZombieWaveManagerController.Event.NotifyZombieWaveSummaryList:
                break;
            case ZombieWaveManagerController.Event.TimeToCreateZombieWithZombieDataScriptData:
                // 방치 보상 등을 위하여 모두 릴리즈하는 경우에는 씬의 초기화만을 위하여 다시 생성하지 않도록 처리.
                if(doNotGenerate || doNotUpdate)
                    return;

                GenerateZombie((ZombieAttribute)data);
                break;
        }
    }

    /***********************/

    public double TotalHealth()
    {
        return waveManager.TotalHealth();
    }

    /***********************/
    // Main Controller에서 컨트를 클릭시 ZombieWaveManager를 Disable시키기 위한 함수 Interface
    /***********************/
    public void EnableZombieSpawn(bool enable)
    {
        waveManager.stopUpdate = !enable;
    }

    // Skip Stage 상황에서 Ready State의 좀비가 남는 현상처리
    public void ReleaseAllReadyStateZombies()
    {
        waveManager.ReleaseAllReadyStateZombies();
    }

    public List<ZombieController> ZombieList()
    {
        return totalZombieControllerList;
    }

    ///
    // 모드총에서 사용할 함수. 좀비들 중 하나라도 화면에 범위 안에 있는가?
    ///

    public bool AnyZombieInScreen()
    {
        int index;

        for (index = 0; index < totalZombieControllerList.Count; index++)
        {
            if (totalZombieControllerList[index].InScreen() == true)
            {
                return true;
            }
        }

        return false;
    }
	
	public bool Cleared()
	{
		if (waveManager.AllZombiesCreated() == true && totalZombieControllerList.Count == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
