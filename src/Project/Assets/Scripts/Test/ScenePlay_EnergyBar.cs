/*
 * Counts time up to animationTime and then destroys its GameObject. The destroy happens one frame
 * after the limit is reached, because the flag is checked before the timer advances.
 */
using UnityEngine;

public class ScenePlay_EnergyBar : MonoBehaviour 
{
	public BlRect2D barRect;
	public float rate;

	public Color color_min;
	public Color color_max;

	public float animationTime;

	float runningTime = 0.0f;
	bool shouldBeTerminated = false;

	void Start() 
	{

	}

	void Update() 
	{
		if(shouldBeTerminated == true)
		{
			Destroy (this.gameObject);
			return;
		}

		runningTime += Time.deltaTime;
		if(runningTime >= animationTime){
			runningTime = animationTime;
			shouldBeTerminated = true;
		}
	}

	void OnGUI()
	{
		
	}
}
