/*
 * Inspector settings for waves: the wave prefabs, the minimum on-screen zombie count, and the
 * zombie zone height range.
 */
using UnityEngine;



public class ZombieWaveManagerScriptData : MonoBehaviour
{
	public GameObject[]		zombieWaveList;
	
	public int				minimumZombieCountInScreen = 5;
	
	public float			zombieZoneHeightMin = 0.15f;
	public float			zombieZoneHeightMax = 0.30f;
}
