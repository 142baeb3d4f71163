/*
 * Extension helpers for Vector3 that convert, copy, offset and rotate points about a pivot. The
 * Transform overloads write the rotated point back to the object's world position. Vector results
 * are new structs, so the input is left unchanged.
 */
using UnityEngine;

public static class BlVector3Extension
{
	public static Vector3 DirectionVector( this Vector3 thisVector, Vector3 to )
	{
		return (to - thisVector).normalized;
	}

	public static Vector2 ToVector2( this Vector3 thisVector )
{
		// The implicit conversion drops z.
		Vector2 result = thisVector;

		return result;
	}

	public static Vector3 Clone( this Vector3 thisVector )
	{
		return BlVector3Helper.Create( thisVector );
	}

	public static Vector3 Move( this Vector3 thisVector, float moveX, float moveY, float moveZ )
	{
		return BlVector3Helper.Create( thisVector.x + moveX, thisVector.y + moveY, thisVector.z + moveZ );
	}

	public static Vector3 MoveX( this Vector3 thisVector, float value )
	{
		Vector3 result = thisVector;
		result.x += value;

		return result;
	}
	
	public static Vector3 MoveY( this Vector3 thisVector, float value )
	{
		Vector3 result = thisVector;
		result.y += value;
		
		return result;
	}

	public static Vector3 MoveZ( this Vector3 thisVector, float value )
	{
		Vector3 result = thisVector;
		result.z += value;
		
		return result;
	}
	
	public static Vector3 RotateAroundPivot( this Vector3 Point, Vector3 Pivot, Quaternion Angle )
	{
		// Rotates the offset from the pivot, then adds the pivot back; rotating (1,0,0) 90 degrees
		// about Y around the origin gives (0,0,-1).
		return Angle * ( Point - Pivot) + Pivot;
	}
	
	public static Vector3 RotateAroundPivot( this Vector3 Point, Vector3 Pivot, Vector3 Euler )
	{
		return Point.RotateAroundPivot (Pivot,Quaternion.Euler (Euler));
	}
	
	public static void RotateAroundPivot( this Transform Me, Vector3 Pivot, Quaternion Angle )
	{
		// Only the world position moves; the Transform's own rotation is left as it was.
		Me.position = Me.position.RotateAroundPivot (Pivot, Angle);
	}
	
	public static void RotateAroundPivot( this Transform Me, Vector3 Pivot, Vector3 Euler )
	{
		Me.position = Me.position.RotateAroundPivot (Pivot, Quaternion.Euler (Euler));
	}

	public static void Log( this Vector3 thisVector )
	{
	}

	public static void Log( this Vector3 thisVector, string tag )
	{
	}

}
