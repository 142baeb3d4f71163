/*
 * Keeps the live zombies in a list along with a running sum of their health, which is updated
 * through each zombie's Delegator events.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieControllerList : List<ZombieController> {
	public ZombieControllerList() : base() {

	}

	public int maxCount { get; set; }
	public double healthTotal { get; private set; }
	public double healthCurrent { get; private set; }

	public void AddZombie(ZombieController zombieController) {
		zombieController.Delegator += this.ZombieControllerEventHandler;
		this.healthCurrent += zombieController.health;
		this.Add(zombieController);
	}

	public void ZombieControllerEventHandler(ZombieController sender, ZombieController.Event zombieControllerEvent, object data) {
		switch(zombieControllerEvent) {
		case ZombieController.Event.HealthChanged:
			// Treats data as a boxed double health change and adds it; any other type throws
			// InvalidCastException.
			this.healthCurrent += (double)data;
			break;
		case ZombieController.Event.ReleaseMe:
			this.Remove(sender);
			break;
		default:break;
		}
	}
}
