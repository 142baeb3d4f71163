/*
 * Picks, for each wave and each zombie type, up to maxTypeCount graphic identifiers to spawn, and
 * prefers ones that have not appeared yet. AddZombieIdentifierList registers a type's identifiers
 * with duplicates removed. UpdateCurrentWaveCandidatesList rebuilds every type's candidates once
 * per wave, GetZombieIdentifierCandidatesList reads them, and ZombieIdentifierUsed records what
 * actually spawned. The three dictionaries share the type as key, so a type must be added before
 * it is read or marked used, or the dictionary indexer throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;



//한 웨이브에 나오는 좀비 종류(그래픽 식별값)의 수를 스테이지마다 제한한다.
//웨이브마다 아직 안 나온 종류부터 골라 최대 maxTypeCount개까지 후보로 둔다.
public class ZombieGenerationMaxTypeLimiter
{
	public int									stageIdentifier { get; private set; }
	int											maxTypeCount;

	/// <summary>
	/// totalIdentifierList holds each type's identifiers without duplicates, usedIdentifierList
	/// holds those reported spawned since the last reset, and candidatesList holds the current
	/// wave's pick.
	/// </summary>
	Dictionary< ZombieAttribute.ZombieType, List< int > >	totalIdentifierList = new Dictionary< ZombieAttribute.ZombieType, List< int > >();
	Dictionary< ZombieAttribute.ZombieType, List< int > >	usedIdentifierList = new Dictionary< ZombieAttribute.ZombieType, List< int > >();
	Dictionary< ZombieAttribute.ZombieType, List< int > >	candidatesList = new Dictionary< ZombieAttribute.ZombieType, List< int > >();


	public ZombieGenerationMaxTypeLimiter( int stageIdentifier, int maxTypeCount )
	{
		this.stageIdentifier = stageIdentifier;
		this.maxTypeCount = maxTypeCount;
	}


	public void AddZombieIdentifierList( ZombieAttribute.ZombieType zombieType, List< int > zombieIdentifierList )
	{
		List< int > total = new List< int >();
		for( int i = 0; i < zombieIdentifierList.Count; ++i )
		{
			total.AddIfDoesNotContain( zombieIdentifierList[ i ] );
		}

		totalIdentifierList[ zombieType ] = total;
		usedIdentifierList[ zombieType ] = new List< int >();
		// Until the first UpdateCurrentWaveCandidatesList call, a type's candidates are all of its
		// identifiers.
		candidatesList[ zombieType ] = new List< int >( total );
	}


	public void UpdateCurrentWaveCandidatesList()
	{
		foreach( ZombieAttribute.ZombieType zombieType in totalIdentifierList.Keys )
		{
			List< int > total = totalIdentifierList[ zombieType ];
			List< int > used = usedIdentifierList[ zombieType ];

			// 모두 한 번씩 나왔으면 처음부터 다시
			if( used.Count >= total.Count )
			{
				used.Clear();
			}

			List< int > unusedList = new List< int >();
			List< int > usedList = new List< int >();
			for( int i = 0; i < total.Count; ++i )
			{
				if( used.Contains( total[ i ] ) )
				{
					usedList.Add( total[ i ] );
				}
				else
				{
					unusedList.Add( total[ i ] );
				}
			}

			// A maxTypeCount of 0 or less means no limit. With 5 identifiers, a limit of 3 gives
			// 3, a limit of 0 gives 5 and a limit of 7 gives 5.
			int count = ( maxTypeCount > 0 && maxTypeCount < total.Count ) ? maxTypeCount : total.Count;
			List< int > candidates = new List< int >();
			while( candidates.Count < count )
			{
				// Unused identifiers fill the slots first, and used ones only top up the rest. For
				// example, with {1,2,3,4}, {1,2,3} used and a limit of 2, the pick is 4 plus one
				// random identifier from 1 to 3. The loop ends because count never exceeds unused
				// plus used.
				List< int > from = ( unusedList.Count > 0 ) ? unusedList : usedList;
				int index = Random.Range( 0, from.Count );
				candidates.Add( from[ index ] );
				from.RemoveAt( index );
			}

			candidatesList[ zombieType ] = candidates;
		}
	}


	/// <summary>
	/// Returns the stored list. The next update replaces it with a new list and does not change it.
	/// </summary>
	public List< int > GetZombieIdentifierCandidatesList( ZombieAttribute.ZombieType zombieType )
	{
		return candidatesList[ zombieType ];
	}


	public void ZombieIdentifierUsed( ZombieAttribute.ZombieType zombieType, int zombieIdentifier )
	{
		usedIdentifierList[ zombieType ].AddIfDoesNotContain( zombieIdentifier );
	}
}
