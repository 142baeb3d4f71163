/*
 * One unit entry: its zombie prefab, how many to spawn, and its identifier.
 */
using UnityEngine;



public class ZombieWaveUnitScriptData
{
	public GameObject									zombieDataPrefab;
	public int											amount;
	
	[HideInInspector]
	public float										relativeScale;
	
	public int											unitIdentifier;
}
