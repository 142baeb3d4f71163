/*
 * Switches input handling on a UI object through a CanvasGroup, adding one on first use so later
 * calls reuse the same group.
 */
using UnityEngine;

public class BlUnityUIObjectHelper
{
	/// <summary>
	/// Reuses an existing CanvasGroup, so repeated calls never stack duplicates.
	/// </summary>
	static CanvasGroup AddCanvasGroup( GameObject gameObject )
	{
		CanvasGroup result = gameObject.GetComponent<CanvasGroup>();

		if( null == result )
		{
			result = gameObject.AddComponent<CanvasGroup>();
		}

		return result;
	}

	public static void InteractUserInput( GameObject gameObject, bool interactable )
	{
		CanvasGroup group = AddCanvasGroup(gameObject);
		group.interactable = interactable;
	}

	public static void BlockUserInput( GameObject gameObject, bool blockUserInput )
	{
		CanvasGroup group = AddCanvasGroup(gameObject);
		// With false, raycasts pass through this object to whatever lies behind it.
		group.blocksRaycasts = blockUserInput;
	}
}
