/*
 * Loads and caches zombie prefabs by graphic identifier, and fills a shared GameObject pool with
 * zombie body and dust objects. Initialize stores the base and dust prefabs that IncreaseMemory
 * later instantiates, so it must run first. Prefab, PrefabPrepare and PrefabPrepareForStage fill
 * the cache on demand through PrefabLoad. Request and Return move zombies in and out of the pool
 * under the "Zombie" key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieMemoryPoolManagerNew : BlSingleton<ZombieMemoryPoolManagerNew>
{
	/// <summary>
	/// Pool key for zombie bodies, used by IncreaseMemory, CloneCount and Request.
	/// </summary>
	public static string ZombieObjectName()
	{
		return "Zombie";
	}

	public static string ZombieDustObjectName()
	{
		return "ZombieDust";
	}

	/// <summary>
	/// Only PrefabLoad fills this; an entry can hold null when its asset failed to load.
	/// </summary>
	private Dictionary<int, GameObject> prefabDictionary = new Dictionary<int, GameObject>();

	private GameObject zombieBasePrefab;

	private GameObject zombieDustPrefab;

	private bool bInitialized;

	public IEnumerator Initialize(GameObject zombieBasePrefab, GameObject zombieDustPrefab)
	{
		// Once a call has finished, later calls end at once and their prefab arguments are
		// ignored.
		if (bInitialized == true)	// 네트워크 상황 및 업데이트된 데이터 로드를 위하여 처음에 1회만 데이터를 로드해오도록 함.
		{
			yield break;
		}

		this.zombieBasePrefab = zombieBasePrefab;
		this.zombieDustPrefab = zombieDustPrefab;

		int prefabCount = BlSingleton<ZombieDataTableGraphic>.Instance.Count();
		int index;

		for (index = 0; index < prefabCount; index++)
		{
			// The coroutine yields once after each load, so 40 table rows take 40 frame yields
			// before bInitialized is set.
			PrefabLoad(BlSingleton<ZombieDataTableGraphic>.Instance[index].identifier);

			// Stage 전환 로딩시 렉저감을 위해 Yield Return
			yield return null;
		}

		bInitialized = true;

		yield return null;
	}

	public void IncreaseMemory(int totalCount)
	{
		GameObject iniObject = null;

		// Creates the dust template and registers it with the pool only once; later calls reuse
		// the registered original.
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(ZombieDustObjectName()) == false)
		{
			iniObject = MonoBehaviour.Instantiate(zombieDustPrefab) as GameObject;
			iniObject.AddComponent<BlMonoBehaviourObject>();
			iniObject.name = ZombieDustObjectName();

			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(
				iniObject, ZombieDustObjectName(), true);

			iniObject.SetActive(false);
		}
		else
		{
			iniObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetOriginalObject(ZombieDustObjectName());
		}

		// Requests a dust object and hands it straight back, totalCount times; zero or a negative
		// count skips the loop.
		for (int i = totalCount; i > 0; i--)
		{
			GameObject newObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(ZombieDustObjectName(), true);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(newObject);
		}



		iniObject = null;

		// Same steps for zombie bodies, except that no BlMonoBehaviourObject is added to the
		// template.
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(ZombieObjectName()) == false)
		{
			iniObject = MonoBehaviour.Instantiate(zombieBasePrefab) as GameObject;
			iniObject.name = ZombieObjectName();

			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(
				iniObject, ZombieObjectName(), true);

			iniObject.SetActive(false);
		}
		else
		{
			iniObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetOriginalObject(ZombieObjectName());
		}

		for (int i = totalCount; i > 0; i--)
		{
			GameObject newObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(ZombieObjectName(), true);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(newObject);
		}
	}

	public int CloneCount()
	{
		return BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetCloneCount(ZombieObjectName());
	}

	// Zombie Gaphic Variation 대응
	public ZombieController Request(int zombieGraphicIdentifier)
	{
		// Every graphic variation is drawn from the one pool kept under the "Zombie" key.
		GameObject newObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.RequestWithTag(ZombieObjectName());

		return newObject.GetComponent<ZombieController>();
	}

	// Zombie Gaphic Variation 대응
	public void Return(ZombieController zombieController)
	{		
		// Clearing the animator, factory info and sprite means an object requested again keeps
		// nothing from its last variation.
		zombieController.GetComponentInChildren<Animator>().runtimeAnimatorController = null;

		zombieController.factoryInfo = null;
		zombieController.spriteRenderer.sprite = null;

		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(zombieController.gameObject);
	}

	// 가비지 수집을 위한 Public Prefab 접근 함수 구현
	public void PrefabPrepare(List<int> newGraphicIdentifierList)
	{
		int prefabCount = newGraphicIdentifierList.Count;
		int index;
		
		for (index = 0; index < prefabCount; index++)
		{
			// The check runs for each element, so a duplicate loads only once: for [3, 5, 3] with
			// 3 already cached, only 5 is loaded.
			if (prefabDictionary.ContainsKey(newGraphicIdentifierList[index]) == false)
			{
				PrefabLoad(newGraphicIdentifierList[index]);
			}
		}
	}

	public void PrefabPrepareForStage(int stageIdentifier)
	{
		// Loads any prefab the stage table lists for this stage that is not cached yet.
		PrefabPrepare(BlSingleton<ZombieDataTableStage>.Instance.Get(stageIdentifier).AllZombieGraphicIdentifiers());
	}

	public GameObject Prefab(int graphicIdentifier)
	{
		// Load if not exists.
		if (prefabDictionary.ContainsKey(graphicIdentifier) == false)
		{
			PrefabLoad(graphicIdentifier);
		}

		return prefabDictionary[graphicIdentifier];
	}

	// prefae 객체에서 attribute를 설정하기 위해, 컨트롤러에 custom data 'var[] ~~ factoryInfo' 를 스트럭트 형으로 따로 저장해놓는 것을 원본
	public ZombieControllerFactoryInfo PrefabFactoryInfo(int graphicIdentifier)
	{
		var prefab = Prefab(graphicIdentifier);

		// The prefab must carry a ZombieControllerForFactory component, because the factory info
		// is built from it.
		var newFactoryInfo = prefab.GetComponent<ZombieControllerForFactory>().CreateFactoryInfo();

		return newFactoryInfo;
	}

	private void PrefabRemove(int graphicIdentifier)
	{
		prefabDictionary.Remove(graphicIdentifier);	
	}

	private void PrefabLoad(int graphicIdentifier)
	{
		// kind of Asset folder is "Object/Zombie/Prefab/"
		// + Prefab naming rule is ZombieGraphicCode"_"ZombieGraphicName"_"ZombieGraphicVariation"_"ZombieExtruded"
		// i.e. "Object/Zombie/Prefab/DragonArmy_Dragon_Slave01_DOWN"

		string assetFileName = "Object/Zombie/Prefab/";

		assetFileName = assetFileName.Append(BlSingleton<ZombieDataTableGraphic>.Instance.Get(graphicIdentifier).prefabName);

		// A missing asset, or one that is not a GameObject, gives null, and that null is still
		// cached.
		GameObject newPrefab = Resources.Load(assetFileName) as GameObject;

		// Add throws on a duplicate identifier, which is why Prefab and PrefabPrepare check
		// ContainsKey first.
		prefabDictionary.Add(graphicIdentifier, newPrefab);
	}
}
