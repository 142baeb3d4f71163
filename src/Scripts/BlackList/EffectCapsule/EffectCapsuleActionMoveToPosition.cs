/*
 * Moves a transform in a straight line from where it stood at initialization to a fixed point. The
 * play time comes from distance divided by speed. Each update interpolates by the owner's
 * PlayRate() and adds an offset scaled by the same rate, so the offset is fully applied only at
 * full rate.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionMoveToPosition : EffectCapsuleAction
{
    Vector2 transformToMoveBeginPosition;
    
    Transform transformToControl;
    
    Vector2 targetPosition;

    Vector2 targetRelativePosition;

    public void Initialize(float moveSpeed, Transform transformToControl, Vector2 targetPosition)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        transformToMoveBeginPosition = transformToControl.position;
        this.transformToControl = transformToControl;
        this.targetPosition = targetPosition;
        this.targetRelativePosition = Vector2.zero;

        // Play time is distance over speed. For example, from (0,0) to (3,4) at speed 2 it is 5 /
        // 2 = 2.5.
        owner.totalPlayTime = (targetPosition - transformToControl.position.ToVector2()).magnitude / moveSpeed;
    }

    public void Initialize(float moveSpeed, Transform transformToControl, Vector2 targetPosition, Vector2 targetRelativePosition)
    {
        // The chained call resets targetRelativePosition to zero, so the offset must be stored
        // after it.
        Initialize(moveSpeed, transformToControl, targetPosition);

        this.targetRelativePosition = targetRelativePosition;
    }

    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {
        // The path always runs from the stored start, not the current position, so any other
        // change to the transform's position is overwritten each update.
        Vector2 moveDirection = targetPosition - transformToMoveBeginPosition;
        Vector2 moveCurrentPosition = transformToMoveBeginPosition + moveDirection * owner.PlayRate();
        transformToControl.position = moveCurrentPosition + targetRelativePosition * owner.PlayRate();
    }
}
