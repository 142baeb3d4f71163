/*
 * Defines one wave: its tier and wave identifiers, a boss flag, the interval range between groups,
 * and its ordered unit groups.
 */
using UnityEngine;
using System.Collections.Generic;



public class ZombieWaveScriptData
{
	public int										tierIdentifier;
	public int										waveIdentifier;
	public int										bossFlag;
	public float									generationIntervalBetweenGroupsMin;			// 0 ~ N
	public float									generationIntervalBetweenGroupsMax;	// generationIntervalMin ~ N
	
	public List< ZombieWaveUnitGroupScriptData >	unitGroupList;
}
