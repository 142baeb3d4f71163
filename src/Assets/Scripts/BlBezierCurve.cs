using UnityEngine;

// 3차 베지어 곡선. p1에서 출발해 p2, p3 쪽으로 휘어 p4에 도착한다.
public class BlBezierCurve
{
	private Vector3 p1, p2, p3, p4;

	public BlBezierCurve( Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4 )
	{
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
		this.p4 = p4;
	}

	// totalTime 동안 이동할 때 currentTime 시점의 위치 (시간 밖이면 양 끝점)
	public Vector3 Position( float totalTime, float currentTime )
	{
		float t = ( totalTime > 0.0f ) ? Mathf.Clamp( currentTime / totalTime, 0.0f, 1.0f ) : 1.0f;
		float u = 1.0f - t;

		return p1 * ( u * u * u ) + p2 * ( 3.0f * u * u * t ) + p3 * ( 3.0f * u * t * t ) + p4 * ( t * t * t );
	}
}
