/*
 * Follows the same pattern as BlCanvasImageController with fewer operations. Create makes a
 * GameObject that carries this component and an Image, parented under the object named Canvas. The
 * setters change that Image's colour and rectangle, and Release detaches and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;


public class BlCanvasPainterController : MonoBehaviour
{
	public Image image {get; private set;}

	public static BlCanvasPainterController Create()
	{
		GameObject newObject = new GameObject();
        BlCanvasPainterController newScript = newObject.AddComponent<BlCanvasPainterController>();

        newScript.image = newScript.gameObject.AddComponent<Image>();
        newScript.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);

		return newScript;
	}

	public void SetColor( Color color )
	{
		image.color = color;
	}
	
	public void SetColor( float r, float g, float b, float a )
	{
		image.color = BlColorHelper.Create( r, g, b, a );
	}
	
	public void SetOpacity( float opacity )
	{
		image.color = BlColorHelper.Create( image.color, opacity );
	}

	public void SetRectScreen()
	{
		// Dividing by 2f keeps the half pixel on odd sizes: a width of 1081 gives a centre x of
		// 540.5.
		SetRect( BlVector2Helper.Create( Screen.width / 2f, Screen.height / 2f ), BlVector2Helper.Create( Screen.width, Screen.height ) );
	}

	public void SetRect(Vector2 center, Vector2 size)
	{
		image.rectTransform.position = center;
		image.rectTransform.sizeDelta = size;
	}

	public void Release()
	{
        this.gameObject.transform.SetParent( null );
		Destroy( this.gameObject );
	}
}
