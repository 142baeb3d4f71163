/*
 * Extension helpers for Vector2 that do component-wise arithmetic, offsets, directions and
 * compass-style angles. Each one returns a new value, and because Vector2 is a struct the caller's
 * vector stays unchanged. The coordinate conversions and Random delegate to BlScreenCoordinate2D
 * and BlRandomHelper.
 */
using UnityEngine;

public static class BlVector2Extension
{
	public static Vector2 ToScreenCoordinatePosition( this Vector2 thisVector )
	{
		return BlScreenCoordinate2D.WorldToScreenCoordinatePosition(thisVector);
	}
	
	public static Vector2 ToWorldCoordinatePosition( this Vector2 thisVector )
	{
		return BlScreenCoordinate2D.ScreenToWorldCoordinatePosition(thisVector);
	}

	/// <summary>
	/// Z is always 0.
	/// </summary>
	public static Vector3 ToVector3( this Vector2 thisVector )
	{
		return BlVector3Helper.Create( thisVector.x, thisVector.y, 0.0f );
	}

	public static Vector2 Random( this Vector2 thisVector )
	{
		return BlRandomHelper.Random(thisVector);
	}

	/// <summary>
	/// Multiplies component by component, so (2,3) times (4,5) gives (8,15).
	/// </summary>
	public static Vector2 Multiply( this Vector2 thisVector, Vector2 multiplier )
	{
		Vector2 result;
		result.x = (thisVector.x * multiplier.x);
		result.y = (thisVector.y * multiplier.y);
		
		return result;
	}

	/// <summary>
	/// Float division, so a zero divider component yields infinity or NaN and no exception.
	/// </summary>
	public static Vector2 Divide( this Vector2 thisVector, Vector2 divider )
	{
		Vector2 result;
		result.x = (thisVector.x / divider.x);
		result.y = (thisVector.y / divider.y);
		
		return result;
	}

	public static Vector2 MoveX( this Vector2 thisVector, float value )
	{
		Vector2 result = thisVector;
		result.x += value;
		
		return result;
	}
	
	public static Vector2 MoveY( this Vector2 thisVector, float value )
	{
		Vector2 result = thisVector;
		result.y += value;

		return result;
	}

	public static Vector2 Move( this Vector2 thisVector, float x, float y )
	{
		Vector2 result = thisVector;
		
		result.x += x;
		result.y += y;
		
		return result;
	}

	/// <summary>
	/// Unit vector from this point toward to; equal points give the zero vector.
	/// </summary>
	public static Vector2 DirectionVector( this Vector2 thisVector, Vector2 to )
	{
		return (to - thisVector).normalized;
	}

	/// <summary>
	/// Angle in degrees measured clockwise from +Y, in the range 0 up to 360: (0,1) gives 0, (1,0)
	/// gives 90, (0,-1) gives 180, and the zero vector gives 0.
	/// </summary>
	public static float Angle( this Vector2 thisVector )
	{
		var normalized = thisVector.normalized;

		if( thisVector.x < 0.0f )
		{
			// For negative x, Atan2 is negative, so this works out to 360 plus it; (-1,0) gives
			// 360 - 90 = 270.
			return 360.0f - Mathf.Atan2(normalized.x, normalized.y) * Mathf.Rad2Deg * -1;
		}
		else
		{
			return Mathf.Atan2(normalized.x, normalized.y) * Mathf.Rad2Deg;
		}
	}

	/// <summary>
	/// Heading from this point to to, using the same clockwise-from-up convention.
	/// </summary>
	public static float Angle( this Vector2 thisVector, Vector2 to )
	{
		var directionVector = thisVector.DirectionVector(to);
		return Angle(directionVector);
	}

	public static void Log( this Vector2 thisVector )
	{
	}

	public static void Log( this Vector2 thisVector, string tag )
	{
	}
}
