/*
 * Factory methods for Vector2: with no arguments it gives zero, and a single value fills both
 * axes.
 */
using UnityEngine;

public class BlVector2Helper
{
	public static Vector2 Create()
	{
		return Create(0.0f, 0.0f);
	}

	public static Vector2 Create( float x, float y )
	{
		Vector2 result = new Vector2();
		result.Set(x, y);
		
		return result;
	}

	public static Vector2 Create( float value )
	{
		return Create(value, value);
	}
}
