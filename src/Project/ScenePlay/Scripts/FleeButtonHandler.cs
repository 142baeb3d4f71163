/*
 * Receives a flee button click and does nothing with it.
 */
using UnityEngine;

public class FleeButtonHandler : MonoBehaviour 
{
	public void Clicked()
	{
	}
}
