/*
 * Builds a list of tutorial conditions, each a type plus arguments read by position, and checks
 * them against live game state. Fulfills passes only when every condition passes. Each check reads
 * the save-data singleton, the current scene's hero, zombie and background managers, the UI layer
 * controller, or the tutorial event board. Arguments are boxed objects that are unboxed to int,
 * float, double or string, so callers must pass exactly those types. The types
 * HeroUpgradePossible, SkillTimeElapsed, EndOfItemEffect and SubMenu_Upgrade are not handled and
 * always evaluate false.
 */
using UnityEngine;
using System.Collections.Generic;



public class TutorialSubStepCondition
{
	public enum Type
	{
		CompleteTutorial,
		NotCompletedTutorial,
		HeroUpgradePossible,
		EnterWave,
		SkillTimeElapsed,
		EndOfSkillEffect,
		SkillRemainingCoolTimeRate,
		EndOfItemEffect,
		GNB_Select,
		SubMenu_Upgrade,
		SubMenu_Closed,
		EnzymeIsOver,
		AllZombiesGenerated,
		SceneChangeAnimationFinished,
		HeroSkillState,
		BossFailed,
		BossCleared,
		BossFleeStateContinuousWaveCount
	};


	class Condition
	{
		public Type			type;
		/// <summary>
		/// Arguments are read by position, and their layout depends on the type. For example,
		/// EnterWave takes a boss state, a tier and a wave.
		/// </summary>
		public object[]		values;
	};


	List< Condition > conditionList = new List<Condition>();


	public void AddCondition( Type type, params object[] values )
	{
		Condition condition = new Condition();

		condition.type = type;

		condition.values = values;

		conditionList.Add( condition );
	}


	/// <summary>
	/// Combines the conditions with AND and stops at the first one that fails. An empty list counts
	/// as fulfilled.
	/// </summary>
	public bool Fulfills()
	{
		for( int i = 0, count = conditionList.Count; i < count; ++i )
		{
			if( Fulfills( conditionList[ i ] ) == false )
			{
				return false;
			}
		}

		return true;
	}


	bool Fulfills( Condition condition )
	{
		switch( condition.type )
		{
			case Type.CompleteTutorial:
			{
				// values[0] must be a boxed int holding the tutorial identifier.
				if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( ( TutorialIdentifier )( int )condition.values[ 0 ] ) == true )
				{
					return true;
				}
			}
			break;

			case Type.NotCompletedTutorial:
			{
				// The layout is values[0] = count N, values[1] = "or" or "and", and values[2..N+1]
				// = tutorial ids. With "or", the condition passes as soon as any listed tutorial
				// is incomplete. For example, N=2 with A complete and B not gives true.
				if( ( ( string )condition.values[ 1 ] ).Equals( "or" ) == true )
				{
					for( int i = 0; i < ( int )condition.values[ 0 ]; ++i )
					{
						if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( ( TutorialIdentifier )( int )condition.values[ 2 + i ] ) == false )
						{
							return true;
						}
					}
				}
				else if( ( ( string )condition.values[ 1 ] ).Equals( "and" ) == true )
				{
					bool returnValue = true;
					
					for( int i = 0; i < ( int )condition.values[ 0 ]; ++i )
					{
						if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( ( TutorialIdentifier )( int )condition.values[ 2 + i ] ) == true )
						{
							returnValue = false;

							break;
						}
					}

					if( returnValue == true )
					{
						return true;
					}
				}
			}
			break;

			case Type.HeroUpgradePossible:
			break;

			case Type.EnterWave:
			{
				// values are [0] boss state, [1] tier and [2] wave. The condition passes when the
				// boss state matches and either the current tier is past the tier of the next
				// wave, or the current tier equals values[1] and the current wave is at least
				// values[2]. For example, with tier 3 and wave 5, a current tier 3 at wave 6
				// passes.
				ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave( ( int )condition.values[ 1 ], ( int )condition.values[ 2 ] );

				if( BlSingleton<GameSaveDataManager>.Instance.stage.bossState == ( GameSaveDataStage.BossState )condition.values[ 0 ] )
				{
					if( ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > nextWave.tierIdentifier ||
						( ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == ( int )condition.values[ 1 ] && ( int )BlSingleton<GameSaveDataManager>.Instance.stage.currentWave >= ( int )condition.values[ 2 ] ) )
					{
						return true;
					}
				}
			}
			break;

			case Type.SkillTimeElapsed:
			break;

			case Type.EndOfSkillEffect:
			{
				// This also passes before the skill has ever been used, because any state other
				// than UsingSkill counts.
				if( TZSceneHelper.Scene().HeroManager_Get().Hero( ( HeroScriptData.Identifier )( int )condition.values[ 0 ] ).skill.state != HeroSkill.State.UsingSkill )
				{
					return true;
				}
			}
			break;

			case Type.SkillRemainingCoolTimeRate:
			{
				// The rate is the saved remaining cooldown divided by the total cooldown. For
				// example, 3 remaining of 10 gives 0.3, which meets a threshold of 0.5. values[1]
				// must be a boxed float. A total of 0 yields NaN or infinity, and the <= test then
				// fails.
				float rate = BlSingleton<GameSaveDataManager>.Instance.hero.Data( ( HeroScriptData.Identifier )( int )condition.values[ 0 ] ).skillRemainingCoolTime / TZSceneHelper.Scene().HeroManager_Get().Hero( ( HeroScriptData.Identifier )( int )condition.values[ 0 ] ).skill.CoolTimeTotal();

				if( rate <= ( float )condition.values[ 1 ] )
				{
					return true;
				}
			}
			break;

			case Type.EndOfItemEffect:
			break;

			case Type.GNB_Select:
			{
				// Passes when the active GNB layer index equals values[0].
				if( BlSingleton<UILayerController>.Instance.LayerIndex == ( int )condition.values[ 0 ] )
				{
					return true;
				}
			}
			break;

			case Type.SubMenu_Upgrade:
			break;

			case Type.SubMenu_Closed:
			{
				// Passes only while no UI layer is open.
				if( BlSingleton<UILayerController>.Instance.IsLayerOpened == false )
				{
					return true;
				}
			}
			break;

			case Type.EnzymeIsOver:
			{
				// values[0] must be a boxed double. The threshold is inclusive.
				if( ( double )BlSingleton<GameSaveDataManager>.Instance.resource.enzyme >= ( double )condition.values[ 0 ] )
				{
					return true;
				}
			}
			break;

			case Type.AllZombiesGenerated:
			{
				if( TZSceneHelper.Scene().ZombieManager_Get().waveManager.AllZombiesCreated() == true )
				{
					return true;
				}
			}
			break;

			case Type.SceneChangeAnimationFinished:
			{
				// The condition checks the background state against the State.Nornaml value as
				// spelled.
				if( TZSceneHelper.Scene().backgroundManager.state == BackgroundManager.State.Nornaml )
				{
					return true;
				}
			}
			break;

			case Type.HeroSkillState:
			{
				// The skill state is compared as an int against values[1].
				if( ( int )TZSceneHelper.Scene().HeroManager_Get().Hero( ( HeroScriptData.Identifier )( int )condition.values[ 0 ] ).skill.state == ( int )condition.values[ 1 ] )
				{
					return true;
				}
			}
			break;

			case Type.BossFailed:
			{
				// A failed boss is read from the saved boss state being Flee.
				if( BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Flee )
				{
					return true;
				}
			}
			break;

			case Type.BossCleared:
			{
				// A cleared boss is read from the event board, not from save data.
				if( BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists( TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage ) )
				{
					return true;
				}
			}
			break;

			case Type.BossFleeStateContinuousWaveCount:
			{
				// Passes once the consecutive flee-wave count reaches values[0], inclusive.
				if( BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount >= ( int )condition.values[ 0 ] )
				{
					return true;
				}
			}
			break;
		}

		// Reached by unhandled types and by every check that fails.
		return false;
	}
}
