/*
 * One knockback slot, reused by ZombieControllerKnockbackInfoController once inactive.
 */
using UnityEngine;

public class ZombieControllerKnockbackInfo {
	public bool active = false;
	public float power = 0;
	public float remainingTime = 0;
}
