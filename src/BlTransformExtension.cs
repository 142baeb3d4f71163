/*
 * Extension methods on Transform for reparenting, resetting to the origin and finding direct
 * children by name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BlTransformExtension
{
	public static void AttachToMainCamera(this Transform thisTransform)
	{
		thisTransform.AttachTo( BlCameraHelper.MainCamera().transform );
	}

	public static void AttachTo(this Transform thisTransform, Camera camera)
	{
		AttachTo( thisTransform, camera.transform );
	}

	public static void AttachTo(this Transform thisTransform, Transform parent)
	{
		// Uses SetParent's default of keeping the world pose, so local values change to
		// compensate.
		thisTransform.SetParent( parent );
	}

	public static void AttachTo(this Transform thisTransform, GameObject parent)
	{
		AttachTo( thisTransform, parent.GetComponent<Transform>() );
	}

	public static void DetachFromParent(this Transform thisTransform)
	{
		thisTransform.parent = null;
	}

	public static void Initialize(this Transform thisTransform)
	{
		// Resetting after parenting puts the object at its parent's origin with unit scale and no
		// rotation.
		thisTransform.position = BlVector3Helper.Create(0, 0, 0);
		thisTransform.localPosition = BlVector3Helper.Create(0, 0, 0);
		thisTransform.localScale = BlVector3Helper.Create(1, 1, 1);
		thisTransform.rotation = Quaternion.identity;
		thisTransform.localRotation = Quaternion.identity;
	}

	public static List<GameObject> GetChildrenWithName(this Transform thisTransform, string name)
	{
		var list = new List<GameObject>();

		// Only direct children are scanned, in sibling order; deeper descendants are ignored.
		foreach (Transform child in thisTransform)
		{
			if (child.name == name)
				list.Add(child.gameObject);
		}

		return list;
	}

	public static GameObject GetChildWithName(this Transform thisTransform, string name, int order )
	{
		var list = GetChildrenWithName (thisTransform, name);
		// order indexes the matches, so 1 is the second child with that name; too few matches
		// throws ArgumentOutOfRangeException.
		return list [order];
	}

	public static GameObject GetChildWithName(this Transform thisTransform, string name)
	{
		return GetChildWithName( thisTransform, name, 0 );
	}
}
