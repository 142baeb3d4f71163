/*
 * Wraps a UI Text on its own GameObject under the scene's Canvas, with setters for font, color,
 * opacity, placement and outlines. Create builds it and assigns the text field that most methods
 * use.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BlCanvasTextController : MonoBehaviour
{
    public Text text;

	public static BlCanvasTextController Create()
	{
		GameObject newObject = new GameObject();
        BlCanvasTextController newScript = newObject.AddComponent<BlCanvasTextController>();

        newScript.text = newScript.gameObject.AddComponent<Text>();
        // Needs an active object named "Canvas" in the scene, as GameObject.Find returns null
        // otherwise.
        newScript.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);

		return newScript;
	}

	public void SetFont( Font font )
	{
        text.font = font;
	}

	public void SetFontSize( int fontSize )
	{
        text.fontSize = fontSize;
	}

	public void SetRect(Vector2 center, Vector2 size)
	{
		SetPosition( center );
		SetSize( size );
	}

    public float GetOpacity()
    {
		return text.color.a;
    }

	public void SetOpacity( float opacity )
	{
		// Outline components on this object get the same opacity below, so they fade together with
		// the text.
		text.color = BlColorHelper.Create( text.color, opacity );
        Outline[] outlineArray = this.gameObject.GetComponents<Outline>();
        for (int i = 0, imax = outlineArray.Length; i < imax; ++i)
        {
			outlineArray[i].effectColor = BlColorHelper.Create( outlineArray[i].effectColor, opacity );
		}
	}

	public void SetColor( float r, float g, float b, float a )
	{
		text.color = BlColorHelper.Create( r, g, b, a );
	}

	public void SetText(String text)
	{
        this.text.text = text;
	}

	public void SetPosition(Vector2 center)
	{
		// This sets the world-space position, not the anchored position.
		text.rectTransform.position = center;
	}

    public Vector2 GetPosition()
    {
        return text.rectTransform.position;
    }

	public void SetSize(Vector2 size)
	{
		// sizeDelta equals the rect's size only when its anchors meet at one point.
		text.rectTransform.sizeDelta = size;
	}

	public void AddOutline( Color outlineColr )
	{
		// Each call adds another Outline, so outlines stack.
		Outline newOutline = this.gameObject.AddComponent<Outline>();
		newOutline.effectColor = outlineColr;
	}

	public void AddOutline( Color outlineColr, Vector2 relativePosition )
	{
		Outline newOutline = this.gameObject.AddComponent<Outline>();
		newOutline.effectColor = outlineColr;
		newOutline.effectDistance = relativePosition;
	}

	public void Release()
	{
        // Destroy takes effect at the end of the frame, so unparenting takes the text off the
        // Canvas at once.
        this.gameObject.transform.SetParent(null);
		Destroy( this.gameObject );
	}
}
