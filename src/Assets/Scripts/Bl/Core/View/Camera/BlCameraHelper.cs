/*
 * Searches for the object tagged MainCamera on every call and returns its Camera component.
 */
using UnityEngine;

public class BlCameraHelper
{
    public static Camera MainCamera()
    {
        return GameObject.FindWithTag ( "MainCamera" ).GetComponent< Camera> ();
    }
}
