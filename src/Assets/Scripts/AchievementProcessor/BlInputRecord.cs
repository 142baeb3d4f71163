/*
 * One stored input sample: its state, screen pixel position and time in seconds.
 */
using UnityEngine;

public class BlInputRecord {
	public BlInputUnit.State state;
	public Vector2 positionPixel;
	public double time;

	public Vector2 PositionWorldCoordinate () {
		return (Vector2)BlScreenCoordinate2D.ScreenToWorldCoordinatePosition(positionPixel);
	}
}
