/*
 * Paces zombie spawning for one wave. Prepare builds the generation queue for the saved tier and
 * wave, reuses the type limiter while the tier is unchanged, sets the minimum reward and the boss
 * flag, and draws the first delay. OnUpdate accumulates time, and once the delay passes it draws a
 * new delay and raises TimeToCreateZombieWithZombieDataScriptData with the front queued attribute,
 * which it then removes. Spawning stops when the queue empties; OnUpdate relies on the state that
 * Prepare sets.
 */
using UnityEngine;
using System.Collections.Generic;



//유닛(좀비)이 만들어지는 기본정책 
public class ZombieWaveManagerController : BlMonoBehaviourObject
{
	public enum Event
	{
		NotifyZombieWaveSummaryList,

		TimeToCreateZombieWithZombieDataScriptData
	}

	/// <summary>
	/// For TimeToCreateZombieWithZombieDataScriptData, data is the ZombieAttribute to spawn, with
	/// its graphic identifier already chosen.
	/// </summary>
	public delegate void EventHandler( ZombieWaveManagerController sender, Event zombieWaveManagerControllerEvent, object data );

	public event EventHandler Delegator;
	
	[HideInInspector]
	public ZombieWaveScriptData					currentWaveScriptData;
	/// <summary>
	/// Seconds since the current delay was drawn; it is compared with nextGenerationTime.
	/// </summary>
	private float								runningTime;
	private float								nextGenerationTime;
	
	public ZombieManager						zombieManager;
	public ZombieWaveManagerScriptData			scriptData;
	public GameObject							ZombieWaveSummaryPrefab;
	public bool									bossWave = false;
	public float								minimumRewardEnzymeValue;
	public int									minimumRewardExponent;
	public bool									stopUpdate = false;

	/// <summary>
	/// Null until Prepare runs; AllZombiesCreated treats null as not finished.
	/// </summary>
	ZombieWaveZombieGenerationInfo				generationInfo = null;
	ZombieGenerationMaxTypeLimiter				generationMaxTypeLimiter = null;
	List< ZombieWaveSummaryController >			summaryControllerList = new List< ZombieWaveSummaryController >();
	

	// Use this for initialization
	protected override void OnStart()
	{
		stopUpdate = false;

		// Overrides any scriptData assigned in the inspector with the one found in a child.
		scriptData = GetComponentInChildren< ZombieWaveManagerScriptData >();
	}


	public void Prepare()
	{
		generationInfo = new ZombieWaveZombieGenerationInfo( ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentWave );

		// Rebuilt only when missing or when the tier changed. For example, waves 3 and 4 of tier 2
		// share one limiter and its usage record, while moving to tier 3 builds a new one.
		if( generationMaxTypeLimiter == null || generationMaxTypeLimiter.stageIdentifier != ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentTier )
		{
			generationMaxTypeLimiter = new ZombieGenerationMaxTypeLimiter( ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, ( int )BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.ZombieMaxTypeCountInWave ).value );

			// Registers the full graphic identifier list for every zombie type index from 0 up to,
			// but not including, Max.
			for( int i = 0; i < ( int )ZombieAttribute.ZombieType.Max; ++i )
			{
				generationMaxTypeLimiter.AddZombieIdentifierList( ( ZombieAttribute.ZombieType )i, generationInfo.TotalZombieGraphicIdentifierList( ( ZombieAttribute.ZombieType )i ) );
			}
		}

		generationMaxTypeLimiter.UpdateCurrentWaveCandidatesList();

		// Splits the wave's minimum zombie reward into a value and an exponent in the two out
		// fields.
		BlSingleton<ExpMarkDataTable>.Instance.ExtractComponent( generationInfo.stageRecord.MinimumZombieReward( generationInfo.waveType ), out minimumRewardEnzymeValue, out minimumRewardExponent );

		// Any wave type other than Normal counts as a boss wave.
		if( generationInfo.waveType == ZombieDataTableStageRecordWaveInfo.WaveType.Normal )
		{
			bossWave = false;
		}
		else
		{
			bossWave = true;
		}

		UpdateNextGenerationTime();

		TZSceneHelper.Scene().GetZombieHealthBarController().Initialize();

		// The boss warning is requested only after the health bar is initialized.
		if( bossWave == true )
		{
			TZSceneHelper.Scene().RequestBossWarningAnimation();
		}
	}

	// Update is called once per frame
	protected override void OnUpdate()
	{
		// While the tutorial guide is active, time does not accumulate, so spawning pauses rather
		// than catching up later.
		if( BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() == true )
		{
			return;
		}


		if( stopUpdate == true )
		{
			return;
		}

		if( AllZombiesCreated() == true )
		{
			return;
		}


		runningTime += Time.deltaTime;



		// Example: with a 1.5 s delay and 0.5 s frames, the third frame reaches 1.5, draws the
		// next delay and spawns.
		if( nextGenerationTime <= runningTime )
		{
			UpdateNextGenerationTime();
			
			NotifyTimeToCreateZombieWithZombieDataScriptData();
		}
		
	}
	
	void NotifyTimeToCreateZombieWithZombieDataScriptData()
	{
		// With no subscriber nothing is dequeued, yet the timer was already reset, so the zombie
		// waits for a later tick.
		if( Delegator != null )
		{
			ZombieAttribute	attribute = generationInfo.zombieAttributeList.FirstItem();

			List< int > zombieIdentifierCandidatesList = generationMaxTypeLimiter.GetZombieIdentifierCandidatesList( attribute.zombieType );

			// Picks a random graphic from the limiter's candidates for this zombie type and writes
			// it into the attribute.
			generationInfo.SetZombieGraphicIdentifier( attribute, zombieIdentifierCandidatesList.GetRandomItem() );

			// Records the use so the limiter can narrow later candidates.
			generationMaxTypeLimiter.ZombieIdentifierUsed( attribute.zombieType, attribute.zombieGraphicIdentifier );

			Delegator( this, Event.TimeToCreateZombieWithZombieDataScriptData, attribute );

			// Removed only after handlers have seen the attribute.
			generationInfo.zombieAttributeList.RemoveFirstItem();
		}
	}
	
	void UpdateNextGenerationTime()
	{
		if( AllZombiesCreated() == true )
		{
			return;
		}

		// Unity's float Random.Range includes both ends; with min 1 and max 3, the delay is
		// anywhere from 1 to 3 seconds.
		nextGenerationTime = UnityEngine.Random.Range( generationInfo.generationTimeIntervalMin, generationInfo.generationTimeIntervalMax );
		
		// Resets the clock so the new delay is measured from this moment.
		runningTime = 0;
	}
	
	
	/// <summary>
	/// Static and independent of instance state; it reads straight from the stage table.
	/// </summary>
	public static double TotalRewardEnzyme( int tierIdentifier, int waveIdentifier )
	{
		return BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward( tierIdentifier, waveIdentifier );
	}
	
	
	/// <summary>
	/// All the zombies generated.
	/// 모든 좀비가 이미 만들어졌는지 확인하다.
	/// </summary>
	public bool AllZombiesCreated()
	{
		if( generationInfo == null )
		{
			return false;
		}

		if (generationInfo.zombieAttributeList.Count > 0)
			return false;
		
		return true;
	}

	/// <summary>
	/// Linear search by graphic identifier that returns the first match, or null.
	/// </summary>
	public ZombieWaveSummaryController WaveController( int zombieGraphicIdentifier )
	{
		for( int i = 0, count = summaryControllerList.Count; i < count; ++i )
		{
			if( summaryControllerList[ i ].summary.graphicIdentifier == zombieGraphicIdentifier )
			{
				return summaryControllerList[ i ];
			}
		}

		return null;
	}

	
	public double TotalHealth()
	{
		// Needs Prepare to have run first.
		return generationInfo.totalHealth;
	}


	public void ReleaseAllReadyStateZombies()
	{
		// Emptying the queue makes AllZombiesCreated true, which stops any further spawn events
		// for this wave.
		generationInfo.zombieAttributeList.Clear();
	}
}




/// <summary>
/// Per-unit wave tally that WaveController matches by graphicIdentifier.
/// </summary>
public class ZombieWaveSummary
{
	public int										unitIdentifier;
	public int										graphicIdentifier;
	public int										totalAmount;
	public int										currentAmount;
	public double									healthOfUnit;
}
