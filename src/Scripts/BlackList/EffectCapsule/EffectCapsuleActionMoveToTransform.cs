/*
 * Moves a transform from its start position toward another transform, following that target if it
 * moves. Play time is fixed at initialization from the distance at that moment divided by speed. A
 * target that moves afterwards is still reached at full play rate, just sooner or later than its
 * new distance would imply.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionMoveToTransform : EffectCapsuleAction
{
    Vector2 transformToMoveBeginPosition;

    Transform transformToMove;

    Transform targetTransform;

    Vector2 targetRelativePosition;

    public void Initialize(float moveSpeed, Transform transformToMove, Transform targetTransform)
    {
        relatedTransformList.AddIfDoesNotContain(transformToMove);
        relatedTransformList.AddIfDoesNotContain(targetTransform);
        transformToMoveBeginPosition = transformToMove.position;
        this.transformToMove = transformToMove;
        this.targetTransform = targetTransform;
        this.targetRelativePosition = Vector2.zero;

        // Uses the distance at this moment only, and later target movement does not change the
        // duration.
        owner.totalPlayTime = (targetTransform.position.ToVector2() - transformToMove.position.ToVector2()).magnitude / moveSpeed;
    }

    public void Initialize(float moveSpeed, Transform transformToMove, Transform targetTransform, Vector2 targetRelativePosition)
    {
        Initialize(moveSpeed, transformToMove, targetTransform);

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
        // The target is read every update, so the line from the fixed start bends with it. At rate
        // 0.5, with start (0,0) and the target now at (4,2), the mover sits at (2,1) plus half the
        // offset.
        Vector2 moveDirection = targetTransform.position.ToVector2() - transformToMoveBeginPosition;
        Vector2 moveCurrentPosition = transformToMoveBeginPosition + moveDirection * owner.PlayRate();
        transformToMove.position = moveCurrentPosition + targetRelativePosition * owner.PlayRate();
    }
}
