/*
 * Empty class with no state and a constructor that does nothing.
 */
using UnityEngine;

public class HalloweenEventManager {
	public HalloweenEventManager() {
	}
}
