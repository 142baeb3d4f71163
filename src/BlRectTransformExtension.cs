/*
 * Turns a RectTransform's world-space corners into a Rect.
 */
using UnityEngine;

public static class BlRectTransformExtension
{
	public static Rect RectScreenCoordinate( this RectTransform thisTransform )
	{
		Vector3[] corners = new Vector3[4];
		thisTransform.GetWorldCorners(corners);
		
		// Corners run clockwise from bottom-left, so corner 0 is the origin, 2 minus 0 gives the
		// width and 1 minus 0 the height.
		Rect result = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[1].y - corners[0].y);

		return result;
	}
}
