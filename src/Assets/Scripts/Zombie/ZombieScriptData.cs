using UnityEngine;

public class ZombieScriptData : BlSingleton<ZombieScriptData>
{
	// 사망 이펙트
	public GameObject deadEffect;
	
	// 좀비 레벨
	public int level = 1;
	
	// 이동 속도
	public float moveSpeedMin = 0.1f; // 최소
	public float moveSpeedMax = 0.2f; // 최대
	
	// 최대 체력
	public int healthMin = 10; // 최소
	public int healthMax = 20; // 최대
	
	// 외부 실시간 좀비에게 힘이 가해졌을 때 해당 실시간 좀비가 적용시키는 넉백 힘
	[HideInInspector]
	public float knockbackForce;
	
	// 실시간 좀비가 다른 실시간 좀비와 충돌했을 때 밀리지 않는 정도
	public float antiPush = 1.0f;
}
