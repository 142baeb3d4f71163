/*
 * Finds a world position for a UI Image and offsets it by half its sprite's size.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlUnityUIImageHelper
{
	public static Vector2 PositionWorldCoordinate( Transform transformOfImageGameObject )
	{
		// The position loses z on the way to Vector2, and z is 0 again when it is stored back in a
		// Vector3.
		Vector3 position = transformOfImageGameObject.position.ToVector2().ToWorldCoordinatePosition();

		var image = transformOfImageGameObject.GetComponent<Image>();
		// Extents are half the sprite bounds, so the point shifts right and down; an Image with a
		// sprite is required.
		position.x += image.sprite.bounds.extents.x;
		position.y -= image.sprite.bounds.extents.y;
		
		return position;
	}
}
