using UnityEngine;

public class ZombieManagerScriptData : BlSingleton<ZombieManagerScriptData>
{
	// 좀비 웨이브 매니저 프리팹
	public GameObject zombieWaveManagerPrefab;
	
	// 피 프리팹
	public GameObject bloodPrefab;
	
	// 좀비 매니저가 좀비에게 타격을 입었을 때 적용시킬 넉백의 힘
	public float knockbackForce;
}
