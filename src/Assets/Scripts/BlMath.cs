/*
 * Static 2D angle and direction helpers working in degrees about the Z axis.
 */
using UnityEngine;

public class BlMath {

	// 두 점간의 각도(Degree)(Axis Z)
	public static float AngleDegreeWithPosition (Vector2 from, Vector2 to) {
		// Atan2 gives (-180, 180]; from (0,0) to (0,1) is 90. Equal points normalize to zero and
		// give 0.
		Vector2 directionVector = (to - from).normalized;
		
		return Mathf.Atan2(directionVector.y, directionVector.x) * Mathf.Rad2Deg;
	}

	// 방향벡터로부터 각도를 구합니다.(Degree)(Axis Z)
	public static float AngleDegree (Vector2 directionVector) {
		return AngleDegreeWithPosition(Vector2.zero, directionVector);
	}

	// 각도로부터 방향벡터를 구합니다.
	public static Vector2 DirectionVector (float angleDegreeAxisZ) {
		// Rotates the +X axis about Z, so 90 gives (0,1) and 180 gives (-1,0).
		return (Vector2)(Quaternion.AngleAxis(angleDegreeAxisZ, Vector3.forward) * Vector3.right);
	}

	// 방향벡터를 회전시킵니다.
	public static Vector2 RotatedDirectionVector (Vector2 directionVector, float rotationAngleDegreeAxisZ) {
		// The result is always unit length, whatever the input's magnitude.
		float angle = AngleDegree(directionVector) + rotationAngleDegreeAxisZ;
		return DirectionVector(angle);
	}

	public static double Pow (double f, double p) {
		return System.Math.Pow(f, p);
	}

	public static float CosWithDegree (float angleDegree) {
		return Mathf.Cos(angleDegree * Mathf.Deg2Rad);
	}

	public static float SinWithDegree (float angleDegree) {
		return Mathf.Sin(angleDegree * Mathf.Deg2Rad);
	}

	public static float ProgressWithSin (float maxAngleDegree, float progress) {
		// Progress scales the angle; maxAngleDegree 90 with progress 0.5 gives sin 45°, about
		// 0.707.
		return Mathf.Sin(Mathf.Deg2Rad * (progress * maxAngleDegree));
	}

	public static float ProgressWithCos (float maxAngleDegree, float progress) {
		return Mathf.Cos(Mathf.Deg2Rad * (progress * maxAngleDegree));
	}

	public static Vector2 DirectionVector2D (Quaternion quaternion) {
		return (Vector2)(quaternion * Vector3.up).normalized;
	}

	public static Vector3 DirectionVector3D (Quaternion quaternion) {
		Vector3 vector = (quaternion * Vector3.forward).normalized;
		Vector2 direction2D = DirectionVector2D(quaternion);

		// The sum is not normalized; the identity rotation gives (0,1,1).
		return vector + (Vector3)direction2D;
	}
}
