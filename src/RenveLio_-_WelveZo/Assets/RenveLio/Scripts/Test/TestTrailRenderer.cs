/*
 * Drags the assigned object to the cursor while the left mouse button is held.
 */
using UnityEngine;

public class TestTrailRenderer : MonoBehaviour
{
  public GameObject trailObject;

	void Start ()
  {
	}

  void Update()
  {
    if (Input.GetMouseButton(0))
    {
      // A z of 1.0 places the point one unit in front of the main camera.
      trailObject.transform.position = Camera.main.ScreenToWorldPoint(
        new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.0f)
      );
    }

  }
}
