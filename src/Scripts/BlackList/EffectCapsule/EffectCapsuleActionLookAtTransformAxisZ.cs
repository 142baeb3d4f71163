/*
 * Turns a transform about the Z axis so it faces a target position plus a 2D offset, adding a
 * fixed base angle. Initialize records the transforms and offset, and may set the owning command's
 * play time. Each OnUpdate either sets the angle outright, measured from the position captured at
 * Initialize, or moves it toward the target by the command's PlayRate.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionLookAtTransformAxisZ : EffectCapsuleAction
{
    Transform transformToControl;

    Transform targetTransform;

    float baseAngleDegree;

    bool applyImmediately;

    Vector2 relativePositionFromTarget;

    Vector2 basisPosition;

    public void Initialize(float totalPlayTime, Transform transformToControl, Transform targetTransform, Vector2 relativePositionFromTarget, float baseAngleDegree, bool applyImmediately)
    {
        Initialize(transformToControl, targetTransform, baseAngleDegree, applyImmediately);
        // Set after the shared overload, which zeroes the offset.
        this.relativePositionFromTarget = relativePositionFromTarget;
        // owner is set only once AttachActionData has run, so Initialize must come after it.
        owner.totalPlayTime = totalPlayTime;
    }
    public void Initialize(float totalPlayTime, Transform transformToControl, Transform targetTransform, float baseAngleDegree, bool applyImmediately)
    {
        Initialize(transformToControl, targetTransform, baseAngleDegree, applyImmediately);
        owner.totalPlayTime = totalPlayTime;
    }

    public void Initialize(Transform transformToControl, Transform targetTransform, float baseAngleDegree, bool applyImmediately)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        relatedTransformList.AddIfDoesNotContain(targetTransform);
        this.transformToControl = transformToControl;
        this.targetTransform = targetTransform;
        this.relativePositionFromTarget = Vector2.zero;
        this.baseAngleDegree = baseAngleDegree;
        this.applyImmediately = applyImmediately;
        // Captured once here; only the immediate mode measures from it, so that mode ignores later
        // movement of transformToControl.
        this.basisPosition = transformToControl.position.ToVector2();


    }

    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {
        if (applyImmediately)
        {
            float angle = BlMath.AngleDegreeWithPosition(basisPosition, targetTransform.position.ToVector2() + relativePositionFromTarget);
            transformToControl.localRotation = Quaternion.Euler(0, 0, baseAngleDegree + angle);
        }
        else
        {
            float lastAngle = transformToControl.localEulerAngles.z - baseAngleDegree;
            float currentAngle = BlMath.AngleDegreeWithPosition(transformToControl.position.ToVector2(), targetTransform.position.ToVector2() + relativePositionFromTarget);
            // Covers the fraction PlayRate of the remaining gap on each update: last 10, current
            // 30 and rate 0.5 give 20; at rate 1, on the command's final update, it lands on the
            // target.
            float usingAngle = lastAngle + (currentAngle - lastAngle) * owner.PlayRate();
            transformToControl.localRotation = Quaternion.Euler(0, 0, baseAngleDegree + usingAngle);
        }
    }
}
