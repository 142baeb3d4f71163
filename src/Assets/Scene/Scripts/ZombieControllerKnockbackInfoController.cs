/*
 * Sums active knockbacks into a per-frame push; OnUpdate runs once per frame, after which
 * currentTotalPower holds that frame's total.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieControllerKnockbackInfoController {
	public float currentTotalPower { get; private set; }
	private List<ZombieControllerKnockbackInfo> infoList = new List<ZombieControllerKnockbackInfo>();
	public ZombieControllerKnockbackInfoController() {
		currentTotalPower = 0;
	}
	/// <summary>
	/// Reuses the first inactive slot, else appends a new one, so the list never shrinks.
	/// </summary>
	private ZombieControllerKnockbackInfo GetInactiveSlot() {
		for(int i = 0, iEnd = infoList.Count ; i < iEnd ; i++ ) {
			if(infoList[i].active == false) {
				return infoList[i];
			}
		}
		
		ZombieControllerKnockbackInfo newInfo = new ZombieControllerKnockbackInfo();
		infoList.Add(newInfo);
		return newInfo;
	}
	public void Add(float power, float remainingTime) {
		ZombieControllerKnockbackInfo slot = GetInactiveSlot();
		slot.active = true;
		slot.power = power;
		slot.remainingTime = remainingTime;
	}
	public void OnUpdate() {
		this.currentTotalPower = 0;
		for(int i = 0, iEnd = infoList.Count ; i < iEnd ; i++ ) {
			ZombieControllerKnockbackInfo info = infoList[i];
			if(info.active) {
				info.remainingTime -= Time.deltaTime;
				// A knockback that expires this frame still adds its share; for example, power 2
				// over a 0.02 s frame adds 0.04.
				if(info.remainingTime <= 0) {
					info.active = false;
				}
				this.currentTotalPower += (Time.deltaTime * info.power);
			}
		}
	}
}
