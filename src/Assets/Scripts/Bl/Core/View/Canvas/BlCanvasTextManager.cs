/*
 * Empty Unity component with no behaviour.
 */
using UnityEngine;

public class BlCanvasTextManager : MonoBehaviour
{
	void Start()
    {

	}

	void Update()
    {

	}
}
