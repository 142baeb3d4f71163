/*
 * Holds one step of an EffectCapsule group: its play time, progress and finished flag, plus either
 * an attached action that does the work or event data for a TriggerEvent. The capsule calls
 * OnBegin when the group starts, OnUpdate each frame until the command is finished, and OnEnd when
 * the group is left. The action reads PlayRate to scale its effect.
 */
using UnityEngine;
using System.Collections.Generic;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleCommand
{
    public enum CommandType
    {
        /// 
        /// 이펙트 캡슐을 제어하는 커맨드.
        /// 
        ControlEffect,
        /// 
        /// 이벤트를 발생시키는 커맨드.
        /// 
        TriggerEvent,
    }

    public EffectCapsule owner;

    public CommandType commandType;

    public object[] valueArray;

    public float totalPlayTime;

    public EffectCapsuleEventData eventData;

    EffectCapsuleAction action;

    bool firstUpdate;

    /// 
    /// 실행 진행도.
    /// 
    public float currentPlayTime { get; private set; }

    /// 
    /// 커맨드 처리가 완료되어 다음 커맨드로 진행할 준비가 되어있으면 true를 반환한다.
    /// 
    public bool finished { get; private set; }

    /// 
    /// 플레이 비율을 반환한다.
    /// 
    /// 
    /// 컨트롤 이펙트 커맨드에서사용된다.
    /// 
    /// <returns>The rate.</returns>
    public float PlayRate()
    {
        // A zero play time means the command is done at once, so the rate is 1.
        if (totalPlayTime == 0)
        {
            return 1;
        }

        // Example: 0.3 of 1.2 gives 0.25; the clamp covers the time added after finishing.
        float playRate = currentPlayTime / totalPlayTime;

        if (playRate > 1)
        {
            playRate = 1;
        }

        return playRate;
    }

    /// 
    /// 액션 데이터를 생성하여 커맨드에 연결한다.
    /// 
    public T AttachActionData<T>() where T : EffectCapsuleAction, new()
    {
        T action = new T();
        action.owner = this;
        this.action = action;
        return action;
    }

    public void OnBegin()
    {
        this.finished = false;
        currentPlayTime = 0;
        this.action.OnBegin();
    }

    public void OnEnd()
    {
        this.action.OnEnd();
    }

    public void OnUpdate()
    {
        if (finished)
        {
            return;
        }

        // Actions that report infinite play time are updated without advancing time, so they
        // cannot finish through the checks below while that holds.
        if (this.action.InfinityPlayTime() == true)
        {
            action.OnUpdate();
            return;
        }

        //Normal Command => 처리가 완료되었는지를 체크한다.
        if (currentPlayTime >= totalPlayTime)
        {
            // The check runs before time is added, so the finishing update still calls the action
            // with PlayRate 1, and the increment below can leave currentPlayTime past
            // totalPlayTime; a total of 1 at 0.4 per frame finishes on the fourth update.
            currentPlayTime = totalPlayTime;
            finished = true;
        }

        if (firstUpdate == false)
        {
            this.action.OnUpdate();
        }

        currentPlayTime += Time.deltaTime;
    }

    public void OnUpdatePause()
    {
        if (finished)
        {
            return;
        }

        this.action.OnUpdatePause();
    }

    public void OnUpdateResume()
    {
        if (finished)
        {
            return;
        }

        this.action.OnUpdateResume();
    }

    /// <summary>
    /// Clears progress only; the action is not notified.
    /// </summary>
    public void Reset()
    {
        currentPlayTime = 0;
        finished = false;
    }

    public List<Transform> ReleatedTransformList()
    {
        return this.action.relatedTransformList;
    }
}
