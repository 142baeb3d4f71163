/*
 * Moves a transform at constant velocity for a given play time, either from its position at
 * initialization or relative to another transform that it tracks. Each update sets the position
 * outright from the owner's currentPlayTime rather than adding per-frame steps, so the path does
 * not depend on frame rate.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionMoveWithVelocity : EffectCapsuleAction
{
    private float moveSpeed;
    private Vector2 velocity;
    private Transform transformToControl;
    private Vector2 beginPosition;
    /// <summary>
    /// Set only by the overloads that take transformToAttach, and true only when that transform is
    /// non-null. Otherwise OnUpdate moves from beginPosition.
    /// </summary>
    private bool bAttachToTransform;
    private Transform transformToAttach;
    private Vector2 relativePosition;

    /// <summary>
    /// This overload does not touch bAttachToTransform or transformToAttach.
    /// </summary>
    public void Initialize(float playTime, Transform transformToControl, Vector2 velocity)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        this.velocity = velocity;
        this.transformToControl = transformToControl;
        this.beginPosition = transformToControl.position;
        this.relativePosition = Vector2.zero;

        owner.totalPlayTime = playTime;
    }

    public void Initialize(float playTime, Transform transformToControl, Vector2 velocity, Transform transformToAttach)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        relatedTransformList.AddIfDoesNotContain(transformToAttach);
        this.velocity = velocity;
        this.transformToControl = transformToControl;
        this.beginPosition = transformToControl.position;
        this.relativePosition = Vector2.zero;

        this.transformToAttach = transformToAttach;
        // A null transformToAttach falls back to the unattached branch in OnUpdate.
        this.bAttachToTransform = transformToAttach != null;

        owner.totalPlayTime = playTime;
    }

    public void Initialize(float playTime, Transform transformToControl, Vector2 velocity, Transform transformToAttach, Vector2 relativePosition)
    {
        relatedTransformList.AddIfDoesNotContain(transformToControl);
        relatedTransformList.AddIfDoesNotContain(transformToAttach);
        this.velocity = velocity;
        this.transformToControl = transformToControl;
        this.beginPosition = transformToControl.position;
        // relativePosition is used only in the attached branch of OnUpdate.
        this.relativePosition = relativePosition;

        this.transformToAttach = transformToAttach;
        this.bAttachToTransform = transformToAttach != null;

        owner.totalPlayTime = playTime;
    }

    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {
        if (bAttachToTransform == false)
        {
            // For example, beginPosition (1,0), velocity (2,0) and currentPlayTime 1.5 give (4,0).
            transformToControl.position = beginPosition + velocity * owner.currentPlayTime;
        }
        else
        {
            // When attached, the position is the attach target's current position plus the
            // displacement so far plus the offset, and beginPosition plays no part.
            transformToControl.position = transformToAttach.position.ToVector2() + velocity * owner.currentPlayTime + relativePosition;
        }
    }
}
