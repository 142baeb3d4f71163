/*
 * Converts Bounds to an x/y Rect and drops z: center (2,3) with extents (1,0.5) gives Rect(1, 2.5,
 * 2, 1).
 */
using UnityEngine;

public static class BlBoundsExtension
{
    public static Rect ToRect(this Bounds thisBounds)
    {
        Rect newRect = new Rect();
        newRect.Set(thisBounds.center.x - thisBounds.extents.x, thisBounds.center.y - thisBounds.extents.y, thisBounds.extents.x * 2, thisBounds.extents.y * 2);

        return newRect;
    }
}
