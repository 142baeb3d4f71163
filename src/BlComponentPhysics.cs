/*
 * Turns and moves the owner's transform part of the way toward a target on each call, scaling the
 * blend by Time.deltaTime, so callers invoke it once per frame.
 */
using UnityEngine;

	public class BlComponentPhysics : BlComponent<BlComponentPhysics>
	{
		public void RotationSmooth( Vector3 targetPosition, float rotationSpeed ){
			var transform = Owner.transform;
			Vector3 direction = targetPosition - transform.position;
			// Atan2 over x and y yields a rotation about z only; a target straight to the right
			// gives 0 degrees.
			float angle = Mathf.Atan2 ( direction.y, direction.x ) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.Euler( 0, 0, angle ), rotationSpeed * Time.deltaTime );
		}
		
		public void MoveSmooth( Vector3 targetPosition, float moveSpeed )
		{
			//目標オブジェクトの位置
			var transform = Owner.transform;
			Vector3 direction = targetPosition - transform.position;
			
			float distance = direction.magnitude;
			direction.Normalize();
			// Normalizing and rescaling by distance rebuilds targetPosition.
			Vector3 targetPositionTemp = direction * distance + transform.position;
			// Lerp clamps its factor, so moveSpeed times deltaTime of 1 or more snaps onto the
			// target.
			transform.position = Vector3.Lerp( transform.position, targetPositionTemp, moveSpeed * Time.deltaTime );
		}
	}
