/*
 * Turns the owning command into an event trigger by setting its command type and filling its
 * eventData with the receiver, handler, identifier and values. The action does nothing on begin,
 * update or end. EffectCapsuleEventData.EventReceiver_Send later calls the handler with these
 * fields.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionTriggerEvent : EffectCapsuleAction
{
    public void Initialize(MonoBehaviour receiver, EffectCapsuleEventData.EventHandler handlerOfReceiver, int eventIdentifier, params object[] valueArray)
    {
        // The receiver must be non-null, because its transform is read.
        relatedTransformList.AddIfDoesNotContain(receiver.transform);
        owner.commandType = EffectCapsuleCommand.CommandType.TriggerEvent;
        owner.commandType = EffectCapsuleCommand.CommandType.TriggerEvent;
        owner.eventData.receiverUserData.user = receiver;
        owner.eventData.receiverUserData.receiverEventHandler = handlerOfReceiver;
        owner.eventData.eventIdentifier = eventIdentifier;
        // The array is stored by reference.
        owner.eventData.dataArray = valueArray;
    }

    public override void OnBegin()
    {
        
    }

    public override void OnEnd()
    {
        
    }

    public override void OnUpdate()
    {

    }
}
