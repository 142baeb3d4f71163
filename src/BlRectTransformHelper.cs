/*
 * Fetches the RectTransform on a Transform's GameObject, or null if it has none.
 */
using UnityEngine;

public class BlRectTransformHelper
{
	public static RectTransform RectTransform( Transform transformOfGameObjectIncludingRectTransform )
	{
		return transformOfGameObjectIncludingRectTransform.GetComponent<RectTransform>();
	}
}
