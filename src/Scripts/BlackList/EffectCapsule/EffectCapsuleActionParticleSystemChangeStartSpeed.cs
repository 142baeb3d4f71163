/*
 * Drives a particle system's start speed from the distance between a base transform and a target,
 * which is either a fixed point or a live transform. The speed is speedBase + speedMultiplier *
 * distance. Initialization records the existing start speed and applies the formula at once,
 * OnUpdate reapplies it, and OnEnd restores the recorded value. Pause and resume also pause and
 * replay the particle system.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionParticleSystemChangeStartSpeed : EffectCapsuleAction
{
    private ParticleSystem particleSystem;
    private Transform baseTransform;
    private Transform targetObjectTransform;
    private Vector3 targetObjectPosition;
    private float originalStartSpeed;
    private float speedBase;
    private float speedMultiplier;
    
    public void Initialize(float totalPlayTime, ParticleSystem particleSystem, Transform baseTransform, Vector3 targetObjectPosition, float speedBase, float speedMultiplier)
    {
        relatedTransformList.AddIfDoesNotContain(baseTransform);
        this.particleSystem = particleSystem;
        this.baseTransform = baseTransform;
        // A null target transform selects the fixed-point branch in UpdateSpeed.
        this.targetObjectTransform = null;
        this.targetObjectPosition = targetObjectPosition;
        this.speedBase = speedBase;
        this.speedMultiplier = speedMultiplier;


        owner.totalPlayTime = totalPlayTime;
        // Captured before UpdateSpeed overwrites it, so OnEnd can put it back.
        this.originalStartSpeed = this.particleSystem.startSpeed;
        UpdateSpeed();
    }


    public void Initialize(float totalPlayTime, ParticleSystem particleSystem, Transform baseTransform, Transform targetObjectTransform, float speedBase, float speedMultiplier)
    {
        relatedTransformList.AddIfDoesNotContain(baseTransform);
        relatedTransformList.AddIfDoesNotContain(targetObjectTransform);
        this.particleSystem = particleSystem;
        this.baseTransform = baseTransform;
        this.targetObjectTransform = targetObjectTransform;
        // This overload leaves targetObjectPosition untouched, and it is ignored while
        // targetObjectTransform is non-null.
        this.speedBase = speedBase;
        this.speedMultiplier = speedMultiplier;


        owner.totalPlayTime = totalPlayTime;
        this.originalStartSpeed = this.particleSystem.startSpeed;
        UpdateSpeed();
    }

    public override void OnBegin()
    {

    }

    public override void OnEnd()
    {
        particleSystem.startSpeed = this.originalStartSpeed;
    }

    public override void OnUpdate()
    {
        UpdateSpeed();
    }

    public void UpdateSpeed()
    {
        if (this.targetObjectTransform != null)
        {
            // Uses full 3D positions. For example, base (0,0,0), target (3,4,0), speedBase 1 and
            // speedMultiplier 0.5 give 1 + 0.5 * 5 = 3.5.
            float distance = (this.targetObjectTransform.position - this.baseTransform.position).magnitude;
            particleSystem.startSpeed = speedBase + speedMultiplier * distance;
        }
        else
        {
            float distance = (this.targetObjectPosition - this.baseTransform.position).magnitude;
            particleSystem.startSpeed = speedBase + speedMultiplier * distance;
        }
    }

    public override void OnUpdatePause()
    {
        base.OnUpdatePause();

        // Pausing freezes the particles in place, and Play on resume continues them.
        particleSystem.Pause();
        
        
    }

    public override void OnUpdateResume()
    {
        base.OnUpdateResume();

        particleSystem.Play();
    }
}
