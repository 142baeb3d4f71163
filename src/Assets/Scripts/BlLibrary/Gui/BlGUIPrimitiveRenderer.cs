/*
 * Draws straight lines between two world points through the immediate-mode GUI, so calls belong
 * inside OnGUI. Line_Draw turns both points into screen positions, rotates GUI.matrix about the
 * first point and stretches a 1x1 texture, tinted by GUI.color, along the segment. It then puts
 * the saved matrix and color back. The width passed last is stored and reused by the overload that
 * takes no width.
 */
using UnityEngine;

public class BlGUIPrimitiveRenderer : BlSingleton<BlGUIPrimitiveRenderer>
{
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	private struct GUIInfo
	{
		public Matrix4x4 matrix;
		public Color	 color;
	}
	
	private struct Line
	{
		public Texture2D  		texture;
		public float			width;
		
		public LineRenderer		lineRenderer;
	}
	
	/// <summary>
	/// Line_Initialize checks this flag so that the texture is created once and the default width
	/// of 1 is set only the first time.
	/// </summary>
	private bool			lineInitalized = false;
	private Line			line;
	
	private GUIInfo			guiInfo;
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	private void GUIInfo_Backup()
	{
		guiInfo.matrix = GUI.matrix;
		guiInfo.color  = GUI.color;
	}
	
	private void GUIInfo_Restore()
	{
		GUI.color  = guiInfo.color;
		GUI.matrix = guiInfo.matrix;
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	private void Line_Initialize()
	{
		if( lineInitalized == false )
		{
			lineInitalized = true;
			
			line.width	  	   = 1.0f;
			
			line.texture 	   = new Texture2D(1,1);
		}
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public void Line_Draw( Vector2 pointWorldCoordinateA, 
						   Vector2 pointWorldCoordinateB,
					 	   Color   color,
						   float   widthScreenCoordinate )
	{
		Vector2 pointScreenCoordinateA = BlVector2Extension.ToScreenCoordinatePosition(pointWorldCoordinateA);
		Vector2 pointScreenCoordinateB = BlVector2Extension.ToScreenCoordinatePosition(pointWorldCoordinateB);
		

		// 화면 좌표의 y축 반전
		pointScreenCoordinateA.y =  Screen.height - pointScreenCoordinateA.y;
		// Screen positions count y up from the bottom while GUI rects count down from the top, so
		// y becomes Screen.height - y; on a 600-pixel screen, y 100 becomes 500.
		pointScreenCoordinateB.y =  Screen.height - pointScreenCoordinateB.y;
		
		Line_Initialize();
		line.width = widthScreenCoordinate;
		
		// backup
		GUIInfo_Backup();
		
		// 메트리얼 컬러 변경
		GUI.color = color;
		
		// 기울기 계산
		float angle = Mathf.Atan2(pointScreenCoordinateB.y - pointScreenCoordinateA.y ,
								  pointScreenCoordinateB.x - pointScreenCoordinateA.x) * 180.0f / Mathf.PI;
	
        // 하이포 텐스 계산( 각각 제곱 = 합계 ==> 제곱근 = 변의 길이)
        Vector2 distanceVector = (pointScreenCoordinateA - pointScreenCoordinateB);
		// With A at (0,0) and B at (10,10), the angle above is 45 degrees and length is about
		// 14.14 pixels, the width of the drawn rect.
		float length = distanceVector.magnitude;
		
		// 삼각 함수 계산을 통해서 기울어진 라인을 구함. 기울어진 텍스쳐로 라인을 그림.
		GUIUtility.RotateAroundPivot(angle, pointScreenCoordinateA);
		GUI.DrawTexture(new Rect(pointScreenCoordinateA.x, pointScreenCoordinateA.y, length, widthScreenCoordinate),
						line.texture);
		
		// 매트릭스 설정 역할 - restore
		GUIInfo_Restore();
	}
	
	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public void Line_Draw( Vector2 pointWorldCoordinateA,
						   Vector2 pointWorldCoordinateB,
	 					   Color   color )
	{
		Line_Initialize();
		Line_Draw( pointWorldCoordinateA, pointWorldCoordinateB, color, line.width );
	}
}
