/*
 * Describes one unit group within a wave: the delay after the previous group finishes, the spawn
 * interval range (defaults 1 to 1), and whether units spawn in order or at random.
 */
using UnityEngine;
using System.Collections.Generic;



public class ZombieWaveUnitGroupScriptData
{
	public enum GenerationCondition
	{
		InRegularSequence,

		Randomly
	};
	
	public float										generationTimeIntervalAfterAllZombieGeneratedInFormerGroup;
	
	public float										generationIntervalMin = 1;
	public float										generationIntervalMax = 1;
	
	public GenerationCondition							generationCondition = GenerationCondition.Randomly;
	
	public List< ZombieWaveUnitScriptData >				unitList;
}
