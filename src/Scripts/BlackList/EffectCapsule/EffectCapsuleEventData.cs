using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public struct EffectCapsuleEventData
{
    /// 
    /// 이벤트를 호출할 대상의 사용자 데이터.
    /// 
    public EffectCapsuleUser receiverUserData;

    /// 
    /// 이벤트 식별자.
    /// 
    public int eventIdentifier;

    /// 
    /// 이벤트 전달 값.
    /// 
    public object[] dataArray;

    /// 
    /// 이벤트 처리자.
    /// 
    public void EventReceiver_Send(EffectCapsule sender)
    {
        this.receiverUserData.receiverEventHandler(sender, eventIdentifier, dataArray);
    }

    public delegate void EventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray);
}
