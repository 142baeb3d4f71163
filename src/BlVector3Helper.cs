/*
 * Factory methods for Vector3 built from components or from another vector.
 */
using UnityEngine;

public class BlVector3Helper
{
	/// <summary>
	/// Returns one on every axis, not the zero vector that BlVector2Helper.Create() returns.
	/// </summary>
	public static Vector3 Create()
	{
		return Create( 1.0f, 1.0f, 1.0f );
	}

	public static Vector3 Create( float x, float y, float z )
	{
		Vector3 result = new Vector3();
		result.Set(x, y, z);
		
		return result;
	}

	public static Vector3 Create( Vector3 vector )
	{
		return Create(vector.x, vector.y, vector.z);
	}
}
