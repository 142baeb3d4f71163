using UnityEngine;

public class ZombieAnimationHandler : MonoBehaviour
{
	// 피격 후 애니메이션 종료를 알림
	public void Animation_Attacked_Done()
	{
	}
}
