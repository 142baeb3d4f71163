/*
 * Does nothing but take up the owner's play time, so the command ends once that time passes. When
 * given a GameObject, it builds a BlGameObjectPauseProcessor for it and forwards pause and resume
 * to it. Without one, pause and resume run only the base behaviour.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionWait : EffectCapsuleAction
{
    GameObject targetGameObject;
    BlGameObjectPauseProcessor pauseProcessor;

    public void Initialize(float totalPlayTime)
    {
        owner.totalPlayTime = totalPlayTime;
        // This overload clears targetGameObject but leaves pauseProcessor as it was.
        this.targetGameObject = null;
    }

    public void Initialize(float totalPlayTime, GameObject targetGameObject)
    {
        owner.totalPlayTime = totalPlayTime;
        this.targetGameObject = targetGameObject;
        this.pauseProcessor = new BlGameObjectPauseProcessor(this.targetGameObject);
    }
    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {
        //계속 대기한다, Totalplaytime이 지나면 종료된다.
    }

    public override void OnUpdatePause()
    {
        base.OnUpdatePause();
        // Null unless the GameObject overload has run.
        if (pauseProcessor != null)
        {
            pauseProcessor.OnUpdatePause();
        }
    }

    public override void OnUpdateResume()
    {
        base.OnUpdateResume();
        if (pauseProcessor != null)
        {
            pauseProcessor.OnUpdateResume();
        }
    }
}
