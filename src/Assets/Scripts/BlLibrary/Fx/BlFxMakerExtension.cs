using UnityEngine;

public class BlFxMakerExtension : MonoBehaviour 
{
	public 	string	sortingLayerName = "Default";

	private void Start()
	{
		GetComponent<ParticleRenderer>().sortingLayerName = sortingLayerName;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
