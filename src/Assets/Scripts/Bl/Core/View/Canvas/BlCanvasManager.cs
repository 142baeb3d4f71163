/*
 * Singleton that caches a Canvas found in the scene. GetCanvas looks one up on first use, and
 * OnLevelWasLoaded clears the cache so the next call finds the new scene's Canvas.
 */
using UnityEngine;

public class BlCanvasManager : BlSingleton<BlCanvasManager>
{
    Canvas m_canvas;
    
    void Start()
	{
        this.name = "BlCanvasManager";
    }

    protected void OnLevelWasLoaded( int level )
    {
        m_canvas = null;
    }

    public Canvas GetCanvas()
    {
        if (m_canvas == null)
        {
            m_canvas = GameObject.FindObjectOfType<Canvas>();
        }
        return m_canvas;
    }
}
