using UnityEngine;

// 메인 카메라를 통한 세계 좌표 <-> 화면 픽셀 좌표 변환. (세계 좌표의 2D 평면은 z = 0)
public static class BlScreenCoordinate2D
{
	public static Camera MainCamera()
	{
		return Camera.main;
	}

	// 화면 전체 영역 (세계 좌표)
	public static BlRect2D RectWorldCoordinate()
	{
		return BlRect2D.Create( 0, 0, Screen.width, Screen.height ).ToWorldCoordinate();
	}

	// source 카메라의 세계 위치 -> 화면에서 같은 자리에 보이는 destination 카메라의 세계 위치
	public static Vector3 WorldToWorldCoordinatePosition( Camera destination, Camera source, Vector3 position )
	{
		return destination.ScreenToWorldPoint( source.WorldToScreenPoint( position ) );
	}

	public static Vector2 WorldToScreenCoordinatePosition( Vector2 position )
	{
		return MainCamera().WorldToScreenPoint( position );
	}

	public static Vector2 ScreenToWorldCoordinatePosition( Vector2 position )
	{
		Camera camera = MainCamera();
		return camera.ScreenToWorldPoint( new Vector3( position.x, position.y, -camera.transform.position.z ) );
	}

	public static Vector2 WorldToScreenCoordinateSize( Vector2 size )
	{
		return WorldToScreenCoordinatePosition( size ) - WorldToScreenCoordinatePosition( Vector2.zero );
	}
}
