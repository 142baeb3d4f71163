/*
 * A rectangle stored as a corner plus a size. The edges and centre are computed from those two
 * values each time, and conversions between screen pixels and the world plane go through
 * BlScreenCoordinate2D and the main camera.
 */
using UnityEngine;

// 2D 사각형 (왼쪽 아래 + 크기). 값 형식이라 복사본을 제자리 변환할 수 있다.
public struct BlRect2D
{
	public Vector2 leftBottom;
	public Vector2 size;

	public static BlRect2D Create( float x, float y, float width, float height )
	{
		BlRect2D rect;
		rect.leftBottom = new Vector2( x, y );
		rect.size = new Vector2( width, height );
		return rect;
	}

	public static BlRect2D Create( Bounds bounds )
	{
		return Create( bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y );
	}

	public float Left()
	{
		return leftBottom.x;
	}

	public float Right()
	{
		return leftBottom.x + size.x;
	}

	public float Bottom()
	{
		return leftBottom.y;
	}

	public float Top()
	{
		return leftBottom.y + size.y;
	}

	public Vector2 Center()
	{
		return new Vector2( leftBottom.x + size.x * 0.5f, leftBottom.y + size.y * 0.5f );
	}

	public bool Include( Vector2 point )
	{
		// Edges count as inside. For example, Create(0,0,10,5) includes (10,5).
		return point.x >= Left() && point.x <= Right() && point.y >= Bottom() && point.y <= Top();
	}

	// 화면 픽셀 좌표 -> 세계 좌표 (제자리)
	public void ConvertToWorldCoordinate()
	{
		// The top-right corner is converted first, while Right() and Top() still use pixel values.
		// Overwriting leftBottom first would add a pixel size to a world corner.
		Vector2 rightTop = BlScreenCoordinate2D.ScreenToWorldCoordinatePosition( new Vector2( Right(), Top() ) );
		leftBottom = BlScreenCoordinate2D.ScreenToWorldCoordinatePosition( leftBottom );
		size = rightTop - leftBottom;
	}

	public BlRect2D ToWorldCoordinate()
	{
		BlRect2D result = this;
		result.ConvertToWorldCoordinate();
		return result;
	}

	// 세계 좌표 -> 화면 픽셀 좌표
	public BlRect2D ToScreenCoodinate()
	{
		BlRect2D result = this;
		Vector2 rightTop = BlScreenCoordinate2D.WorldToScreenCoordinatePosition( new Vector2( Right(), Top() ) );
		result.leftBottom = BlScreenCoordinate2D.WorldToScreenCoordinatePosition( leftBottom );
		result.size = rightTop - result.leftBottom;
		return result;
	}
}
