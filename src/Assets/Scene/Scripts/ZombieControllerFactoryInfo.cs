/*
 * Holds the setup copied from a configured zombie object: its animator controller, two animation
 * speeds, shadow placement, normal and boss health bar placement, and circle collider shape.
 * ZombieControllerForFactory.CreateFactoryInfo builds one from its own child transforms and
 * components.
 */
using UnityEngine;

public class ZombieControllerFactoryInfo {
	/// <summary>
	/// Every property is set here and only here, since the setters are private, so an instance
	/// keeps the values it was built with; the Vector2 arguments are structs and are stored as
	/// copies.
	/// </summary>
	public ZombieControllerFactoryInfo(
		RuntimeAnimatorController animatorController, float moveAnimationSpeed, float hitAnimationSpeed, Vector2 shadowLocalPosition, Vector2 shadowLocalScale
		, Vector2 hpBarLocalPositionNormal, Vector2 hpBarLocalScaleNormal, Vector2 hpBarLocalPositionBoss, Vector2 hpBarLocalScaleBoss
		, float circleColliderRadius, Vector2 circleColliderOffset
	) {
		this.animatorController = animatorController;
		this.moveAnimationSpeed = moveAnimationSpeed;
		this.hitAnimationSpeed = hitAnimationSpeed;
		this.shadowLocalPosition = shadowLocalPosition;
		this.shadowLocalScale = shadowLocalScale;
		this.hpBarLocalPositionNormal = hpBarLocalPositionNormal;
		this.hpBarLocalScaleNormal = hpBarLocalScaleNormal;
		this.hpBarLocalPositionBoss = hpBarLocalPositionBoss;
		this.hpBarLocalScaleBoss = hpBarLocalScaleBoss;
		this.circleColliderRadius = circleColliderRadius;
		this.circleColliderOffset = circleColliderOffset;
	}
	public RuntimeAnimatorController animatorController { get; private set; }
	public float moveAnimationSpeed { get; private set; }
	public float hitAnimationSpeed { get; private set; }
	public Vector2 shadowLocalPosition { get; private set; }
	public Vector2 shadowLocalScale { get; private set; }
	public Vector2 hpBarLocalPositionNormal { get; private set; }
	public Vector2 hpBarLocalScaleNormal { get; private set; }
	public Vector2 hpBarLocalPositionBoss { get; private set; }
	public Vector2 hpBarLocalScaleBoss { get; private set; }
	public float circleColliderRadius { get; private set; }
	public Vector2 circleColliderOffset { get; private set; }
}
