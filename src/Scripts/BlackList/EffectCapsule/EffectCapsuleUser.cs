using UnityEngine;
/// 
/// BlackList 이펙트 캡슐. 이벤트를 받을 대상과 그 처리자.
/// 
public struct EffectCapsuleUser
{
	public MonoBehaviour user;
	public EffectCapsuleEventData.EventHandler receiverEventHandler;
}
