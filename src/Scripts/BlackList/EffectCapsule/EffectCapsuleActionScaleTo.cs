/*
 * Changes a transform's local scale linearly by the owner's play rate, from a begin value to an
 * end value. The begin scale is applied immediately at initialization and again in OnBegin, and
 * OnEnd snaps to the end value so the final scale is exact.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionScaleTo : EffectCapsuleAction
{
    Transform transformToControl;

    Vector2 scaleBegin;

    Vector2 scaleEnd;

    public void Initialize(float totalPlayTime, Transform transformToControl, Vector2 scaleBegin, Vector2 scaleEnd)
    {
        // This overload sets the play time before delegating, while the three-argument one leaves
        // owner.totalPlayTime as set elsewhere.
        owner.totalPlayTime = totalPlayTime;
        Initialize(transformToControl, scaleBegin, scaleEnd);
    }

    public void Initialize(Transform transformToControl, Vector2 scaleBegin, Vector2 scaleEnd)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        this.transformToControl = transformToControl;
        this.scaleBegin = scaleBegin;
        this.scaleEnd = scaleEnd;

        //처음에는 점차 변하는 값을 얻을 수 없다. 따라서 scaleBegin을 바로 적용해준다.
        OnBegin();
    }

    public override void OnBegin()
    {
        // The Vector2 converts to a Vector3 with z set to 0.
        transformToControl.localScale = scaleBegin;
    }

    public override void OnEnd()
    {
        transformToControl.localScale = scaleEnd;
    }

    public override void OnUpdate()
    {
        // For example, begin (1,1), end (3,3) and play rate 0.25 give (1.5,1.5).
        transformToControl.localScale = scaleBegin + (scaleEnd - scaleBegin) * owner.PlayRate();
    }
}
