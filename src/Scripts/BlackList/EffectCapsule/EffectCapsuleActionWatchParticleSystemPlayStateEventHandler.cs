using UnityEngine;
/// 
/// BlackList 이펙트 캡슐. 감시 중인 파티클 시스템의 재생 상태가 바뀌면 호출된다.
/// 
public interface EffectCapsuleActionWatchParticleSystemPlayStateEventHandler
{
	void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target);
}
