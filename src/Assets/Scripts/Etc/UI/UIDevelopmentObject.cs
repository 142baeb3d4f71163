/*
 * Hides a target object as soon as this component wakes, and uses its own GameObject as the target
 * when none is assigned.
 */
using UnityEngine;

public class UIDevelopmentObject : MonoBehaviour {

	public GameObject gameObjectOfComponent = null;

	// Use this for initialization
	void Awake () {
        if( gameObjectOfComponent == null )
        {
            gameObjectOfComponent = gameObject;
        }
        gameObjectOfComponent.SetActive( false );
	}
}
