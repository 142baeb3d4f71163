/*
 * Small effect actions that an EffectCapsuleCommand owner drives through OnBegin, OnUpdate each
 * frame, OnEnd and the pause and resume hooks. Each subclass stores its targets in an Initialize
 * overload, and the timed ones write owner.totalPlayTime there, so owner must be set before
 * Initialize. The interpolating actions blend between their begin and end values by
 * owner.PlayRate(). Every action adds the transforms it reads or moves to relatedTransformList.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EffectCapsuleAction {
	/// <summary>
	/// Assigned by the command before any Initialize overload that writes totalPlayTime or any
	/// OnUpdate that calls PlayRate.
	/// </summary>
	public EffectCapsuleCommand owner = null;
	/// <summary>
	/// Filled through AddIfDoesNotContain, so each transform appears once.
	/// </summary>
	public List<Transform> relatedTransformList	= new List<Transform>();

	public abstract void OnBegin();
	public abstract void OnEnd();
	public abstract void OnUpdate();

	public virtual void OnUpdatePause() {

	}

	public virtual void OnUpdateResume() {

	}

	public float CommandPlayTime() {
		return owner.totalPlayTime;
	}

	/// <summary>
	/// Subclasses override this to report an endless play time; none of the actions here do.
	/// </summary>
	public virtual bool InfinityPlayTime() {
		return false;
	}
}






/// <summary>
/// Pins transformToControl to targetTransform's position plus an offset, re-applying it on begin
/// and on every update.
/// </summary>
public class EffectCapsuleActionAttachToTransform : EffectCapsuleAction {
	private Transform transformToControl = null;
	private Transform targetTransform = null;
	private Vector3 relativePosition;
	private BlGameObjectPauseProcessor pauseProcessor = null;

	public void Initialize(Transform transformToControl, Transform targetTransform) {
		relatedTransformList.AddIfDoesNotContain(transformToControl);
		relatedTransformList.AddIfDoesNotContain(targetTransform);

		this.transformToControl = transformToControl;
		this.targetTransform = targetTransform;
		this.relativePosition = BlVector3Helper.Create (0.0f, 0.0f, 0.0f);

		Attach ();
	}

	public void Initialize(Transform transformToControl, Transform targetTransform, Vector2 relativePosition) {
		Initialize(transformToControl, targetTransform, (Vector3)relativePosition);
	}

	/// <summary>
	/// The two-argument overload has already attached with a zero offset; attaching again applies
	/// the real offset and replaces that pause processor.
	/// </summary>
	public void Initialize(Transform transformToControl, Transform targetTransform, Vector3 relativePosition) {
		Initialize (transformToControl, targetTransform);

		this.relativePosition = relativePosition;
		Attach ();
	}

	/// <summary>
	/// Builds a new pause processor on each call, including each OnUpdate, so pauseProcessor always
	/// wraps the current controlled object.
	/// </summary>
	private void Attach ()	{
		transformToControl.position = targetTransform.position + relativePosition;

		pauseProcessor = new BlGameObjectPauseProcessor (transformToControl.gameObject);
	}

	public override void OnBegin () {		
		Attach();
	}

	public override void OnEnd () {

	}

	public override void OnUpdate () {
		Attach ();
	}

	/// <summary>
	/// pauseProcessor is null only if Initialize has not run.
	/// </summary>
	public override void OnUpdatePause () {	
		if (null != pauseProcessor) {
			pauseProcessor.OnUpdatePause();
		}
	}
	
	public override void OnUpdateResume () {
		if (null != pauseProcessor) {
			pauseProcessor.OnUpdateResume();
		}
	}
}

/// <summary>
/// Blends the sprite's shader color from colorBegin to colorEnd over the command's play time and
/// restores the sprite's material at the end.
/// </summary>
public class EffectCapsuleActionBlendColor : EffectCapsuleAction
{
	private Material shadingObjectOriginalMaterial = null;
	
	#region Member Variables
	
	private SpriteRenderer spriteRenderer;
	
	private Color colorBegin;
	private Color colorEnd;
	
	#endregion Member Variables
	
	#region Member Functions

	public void Initialize(float totalPlayTime, Transform targetObjectTransform, SpriteRenderer spriteRenderer, Color colorBegin, Color colorEnd) {
		relatedTransformList.AddIfDoesNotContain(targetObjectTransform);
		this.spriteRenderer = spriteRenderer;

		this.colorBegin = colorBegin;
		this.colorEnd = colorEnd;

		owner.totalPlayTime = totalPlayTime;
	}

	public override void OnBegin ()
	{
		// OnEnd writes back the material stored here, so OnBegin must run first.
		shadingObjectOriginalMaterial = BlShaderTextureColorBlender.GetMaterial (spriteRenderer);
	}

	public override void OnEnd ()
	{
		spriteRenderer.material = shadingObjectOriginalMaterial;
	}

	public override void OnUpdate ()
	{
		// Linear blend: at a PlayRate of 0.25 the color is 75% colorBegin and 25% colorEnd.
		BlShaderTextureColorBlender.SetBlendingColor (spriteRenderer, colorBegin * (1.0f - owner.PlayRate()) + colorEnd * owner.PlayRate());
	}
	
	#endregion Member Functions
}

/// <summary>
/// Fades the alpha of the target's sprite renderer and its children's renderers from opacityBegin
/// to opacityEnd.
/// </summary>
public class EffectCapsuleActionChangeOpacity : EffectCapsuleAction {
	private Material   shadingObjectOriginalMaterial = null;
	
	#region Member Variables
	
	private List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();
	
	float    opacityBegin;
	float    opacityEnd;

	#endregion Member Variables

	#region Member Functions

	public void Initialize(float totalPlayTime, Transform targetObjectTransform, float opacityBegin, float opacityEnd) {
		relatedTransformList.AddIfDoesNotContain(targetObjectTransform);
		
		this.opacityBegin = opacityBegin;
		this.opacityEnd = opacityEnd;

		owner.totalPlayTime = totalPlayTime;

		if (targetObjectTransform.gameObject.GetComponent<SpriteRenderer>()) {
			spriteRendererList.Add(((Transform)targetObjectTransform).gameObject.GetComponent<SpriteRenderer>());
		}

		// GetComponentsInChildren includes the target's own renderer, so that renderer may be
		// listed twice; both entries receive the same alpha.
		SpriteRenderer[] childrenSpriteRenderers = (((Transform)targetObjectTransform).gameObject.GetComponentsInChildren<SpriteRenderer>());
		if (0 < childrenSpriteRenderers.Length) {
			spriteRendererList.Add(((Transform)targetObjectTransform).gameObject.GetComponentsInChildren<SpriteRenderer>());
		}

		// Applies opacityBegin immediately, so the sprites change before the command begins.
		OnBegin ();
	}
	
	/// <summary>
	/// Only alpha changes; each renderer keeps its own red, green and blue.
	/// </summary>
	void ApplyOpacity(float currentOpacity) {
		for(int i = 0, spriteRendererCount = spriteRendererList.Count; i < spriteRendererCount; i++) {
			spriteRendererList[i].color = BlColorHelper.Create(spriteRendererList[i].color.r, spriteRendererList[i].color.g, spriteRendererList[i].color.b, currentOpacity);
		}
	}

	public override void OnBegin ()
	{
		ApplyOpacity (opacityBegin);
	}

	public override void OnEnd ()
	{
		ApplyOpacity (opacityEnd);
	}

	public override void OnUpdate ()
	{
		// For example, a begin of 1, an end of 0 and a PlayRate of 0.5 give 0.5.
		ApplyOpacity (opacityBegin + (opacityEnd - opacityBegin) * owner.PlayRate());
	}
	
	#endregion Member Functions
}

/// <summary>
/// Sets the legacy particle emitter's local velocity each frame from the squared distance between
/// two transforms.
/// </summary>
public class EffectCapsuleActionFXMakerParticleEmitterChangeVelocityToTransform : EffectCapsuleAction
{
	#region Member Variables
	
	private EllipsoidParticleEmitter emitter;
	private Transform		baseTransform;
	private Transform		targetObjectTransform;
	private Vector3			velocityBase;
	private Vector3			velocityMultiplier;
	private bool			resetParticles;
	
	#endregion Member Variables
	
	#region Member Functions
	
	public void Initialize(float totalPlayTime, EllipsoidParticleEmitter emitter, bool resetParticles, Transform baseTransform, Transform targetObjectTransform, Vector3 velocityBase, Vector3 velocityMultiplier)
	{
		relatedTransformList.AddIfDoesNotContain(baseTransform);
		relatedTransformList.AddIfDoesNotContain(targetObjectTransform);

		this.emitter        = emitter;
		this.resetParticles = resetParticles;
		
		this.baseTransform          = baseTransform;
		this.targetObjectTransform  = targetObjectTransform;
		this.velocityBase       = velocityBase;
		this.velocityMultiplier = velocityMultiplier;
		
		owner.totalPlayTime = totalPlayTime;
		
		// Particles are cleared here and again in OnBegin when resetParticles is set.
		if (this.resetParticles)
		{
			this.emitter.ClearParticles();
		}
	}
	
	public override void OnBegin()
	{
		if (this.resetParticles)
		{
			this.emitter.ClearParticles();
		}
	}
	
	public override void OnEnd()
	{
		
	}
	
	public override void OnUpdate()
	{	
		float distanceSquare = (this.targetObjectTransform.position - this.baseTransform.position).sqrMagnitude;
		// The squared distance avoids a square root. At a distance of 2, the velocity is
		// velocityBase + 4 * velocityMultiplier.
		emitter.localVelocity = this.velocityBase + this.velocityMultiplier * distanceSquare;
	}
	
	#endregion Member Functions
}

/// <summary>
/// Turns transformToControl about Z to face a fixed point, either instantly or eased by PlayRate,
/// with baseAngleDegree added as a constant offset.
/// </summary>
public class EffectCapsuleActionLookAtPositionAxisZ : EffectCapsuleAction {
	private Transform transformToControl	= null;

	private Vector2   targetPosition;
	private Vector2   relativePositionFromTarget = new Vector2();

	private float  	baseAngleDegree;

	private bool applyImmediately = false;

	/// <summary>
	/// The offset is added to targetPosition when the look-at angle is computed.
	/// </summary>
	public void Initialize(float totalPlayTime, Transform transformToControl, Vector2 targetPosition, Vector2 relativePositionFromTarget, float baseAngleDegree, bool applyImmediately)
	{
		Initialize (transformToControl, targetPosition, baseAngleDegree, applyImmediately);

		this.relativePositionFromTarget = relativePositionFromTarget;

		owner.totalPlayTime = totalPlayTime;
	}

	public void Initialize(float totalPlayTime, Transform transformToControl, Vector2 targetPosition, float baseAngleDegree, bool applyImmediately)
	{
		Initialize (transformToControl, targetPosition, baseAngleDegree, applyImmediately);

		owner.totalPlayTime = totalPlayTime;
	}

	/// <summary>
	/// Does not touch owner, so this overload works before owner is set; the other two also set
	/// totalPlayTime.
	/// </summary>
	public void Initialize(Transform transformToControl, Vector2 targetPosition, float baseAngleDegree, bool applyImmediately)
	{
		relatedTransformList.AddIfDoesNotContain(transformToControl);
		
		this.transformToControl	   = transformToControl;
		this.targetPosition		   = targetPosition;
		this.relativePositionFromTarget = Vector2.zero;

		this.baseAngleDegree = baseAngleDegree;

		this.applyImmediately = applyImmediately;
	}

	public override void OnBegin()
	{

	}

	public override void OnEnd()
	{

	}

	public override void OnUpdate()
	{
		if(this.applyImmediately) {
			float lookAtAngle = BlMath.AngleDegreeWithPosition(this.transformToControl.position.ToVector2(), this.targetPosition + this.relativePositionFromTarget);
			this.transformToControl.localRotation = Quaternion.Euler(0.0f, 0.0f, this.baseAngleDegree + lookAtAngle);
		}
		else {
			// The start angle is re-read each frame from the current rotation, so the turn eases
			// in from wherever the last frame left it instead of from a fixed start. For example,
			// with begin 0, end 90 and a PlayRate of 0.5, the angle becomes 45, and the next frame
			// starts from 45.
			float begin = this.transformToControl.localEulerAngles.z - baseAngleDegree;
			float end   = BlMath.AngleDegreeWithPosition(this.transformToControl.position.ToVector2(), this.targetPosition + this.relativePositionFromTarget);
			
			float lookAtAngle = begin + (end - begin) * owner.PlayRate();
			transformToControl.localRotation = Quaternion.Euler(0.0f, 0.0f, this.baseAngleDegree + lookAtAngle);
		}
	}
}
