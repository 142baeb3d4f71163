/*
 * Watches a particle system and reports the first change of its isPlaying state to a receiver,
 * once. Until then InfinityPlayTime keeps the owning command running without advancing its play
 * time. Afterwards the command finishes by its normal timing.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionWatchParticleSystemPlayState : EffectCapsuleAction
{
    GameObject rootGameObjectOfParticleSystem;
    ParticleSystem target;
    bool lastPlayState;
    EffectCapsuleActionWatchParticleSystemPlayStateEventHandler eventHandlerOfReceiver;
    bool eventTriggered;

    public override bool InfinityPlayTime()
    {
        if( eventTriggered == false)
        {
            return true;
        }
        return false;
    }

    public void Initialize(GameObject rootGameObjectOfParticleSystem, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler eventHandlerOfReceiver, ParticleSystem target)
    {
        relatedTransformList.AddIfDoesNotContain(rootGameObjectOfParticleSystem.transform);
        relatedTransformList.AddIfDoesNotContain(target.transform);
        this.rootGameObjectOfParticleSystem = rootGameObjectOfParticleSystem;
        this.eventHandlerOfReceiver = eventHandlerOfReceiver;
        this.target = target;
        // Captured at Initialize, not OnBegin, so a change that happens before the group starts is
        // reported on the first update.
        this.lastPlayState = target.isPlaying;
        this.eventTriggered = false;
    }

    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {
        if (eventTriggered == false && target.isPlaying != lastPlayState)
        {
            lastPlayState = target.isPlaying;
            // owner.owner is the EffectCapsule running the command.
            eventHandlerOfReceiver.EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(owner.owner, rootGameObjectOfParticleSystem, target);
            eventTriggered = true;
        }
    }
}
