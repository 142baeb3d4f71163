/*
 * Collects the effects of a tutorial sub-step, each a type plus arguments read by position, and
 * applies them in insertion order when Activate is called. The effects grant rewards, show or hide
 * UI, scroll or focus GNB layers, finish tutorials, pause battle updates and toggle the skill
 * cooldown. Reward effects consult the tutorial's reward-received record keyed by
 * tutorialIdentifier, and add the identifier after granting. Valid and UserActionValid let other
 * code ask whether an effect type is registered. A registered DisableGNBSelection makes GNB_Select
 * user actions invalid.
 */
using UnityEngine;
using System.Collections.Generic;



public class TutorialSubStepResult
{
	/// <summary>
	/// Stored as an int. It is the key passed to the reward-received record.
	/// </summary>
	public int tutorialIdentifier { get; private set; }
	
	
	public enum Type
	{
		CreatePopup,

		GetItemFreeTicket,

		GetEnzyme,

		GetGold,
		
		HideRetryButton,

		ShowRetryButton,

		
		CloseSubMenu,

		DisableGNBSelection,

		SetActiveSubMenuShopScroll,
		
		SetSubMenuShopScrollOffset,

		
		CompleteTutorial,

		SetBattleUpdate,


		GNBHeroFocusSomeone,


		DisableSkillCooldown,

		EnableSkillCooldown
	};


	class Result
	{
		public Type		type;
		public object[]	values;
	};


	List< Result > resultList = new List<Result>();


	public TutorialSubStepResult( TutorialIdentifier tutorialIdentifier )
	{
		this.tutorialIdentifier = ( int )tutorialIdentifier;
	}


	public void AddResult( Type type, params object[] values )
	{
		Result result = new Result();

		result.type = type;

		result.values = values;

		resultList.Add( result );
	}
	
	
	/// <summary>
	/// Applies every result in list order. Calling it again re-runs the UI effects. Reward grants
	/// are gated by the received check.
	/// </summary>
	public void Activate()
	{
		for( int i = 0, count = resultList.Count; i < count; ++i )
		{
			Activate( resultList[ i ] );
		}
	}


	/// <summary>
	/// Only tests whether a result of this type was added, not whether it has been activated.
	/// </summary>
	public bool Valid( Type type )
	{
		for( int i = 0, count = resultList.Count; i < count; ++i )
		{
			if( resultList[ i ].type == type )
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Only GNB_Select can be rejected, and only while DisableGNBSelection is registered. Every
	/// other action type returns true.
	/// </summary>
	public bool UserActionValid( TutorialSubStepUserAction.Type type )
	{
		switch( type )
		{
			case TutorialSubStepUserAction.Type.GNB_Select:
			{
				if( Valid( Type.DisableGNBSelection ) == true )
				{
					return false;
				}
			}
			break;
		}

		return true;
	}


	void Activate( Result result )
	{
		switch( result.type )
		{
			case Type.CreatePopup:
			{
				ActivePopup( result );
			}
			break;

			case Type.GetItemFreeTicket:
			{
				// The check comes before the add, and the id is recorded after granting. After any
				// reward result records the id, later reward results for the same identifier are
				// skipped if the received check reports it. values[0] and values[1] are boxed
				// ints.
				if( BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received( tutorialIdentifier ) == false )
				{
					BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add( ( int )result.values[ 0 ], ( int )result.values[ 1 ] );

					BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add( tutorialIdentifier );
				}
			}
			break;

			case Type.GetEnzyme:
			{
				if( BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received( tutorialIdentifier ) == false )
				{
					// values[0] must be a boxed double.
					BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += ( double )result.values[ 0 ];

					BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add( tutorialIdentifier );
				}
			}
			break;

			case Type.GetGold:
			{
				if( BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received( tutorialIdentifier ) == false )
				{
					// This uses the same received guard and the same double argument as the enzyme
					// reward.
					BlSingleton<GameSaveDataManager>.Instance.resource.gold += ( double )result.values[ 0 ];

					BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add( tutorialIdentifier );
				}
			}
			break;

			case Type.HideRetryButton:
			{
				// Looks up the child named "BossRetryButton" under the zombie health bar. It
				// records HideRetryButton on the event board, which ShowRetryButton unregisters.
				TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.FindChild( "BossRetryButton" ).gameObject.SetActive( false );

				BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register( TutorialExtensionGuideEtcUnit_EventBoard.Event.HideRetryButton );
			}
			break;

			case Type.ShowRetryButton:
			{
				TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.FindChild( "BossRetryButton" ).gameObject.SetActive( true );

				BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Unregister( TutorialExtensionGuideEtcUnit_EventBoard.Event.HideRetryButton );
			}
			break;

			case Type.DisableGNBSelection:
			{
				// Only closes the current layer if one exists. Further GNB selections are blocked
				// through UserActionValid, not here.
				if( BlSingleton<UILayerController>.Instance.CurrentLayer != null )
				{
					BlSingleton<UILayerController>.Instance.CurrentLayer.Close();
				}
			}
			break;

			case Type.CloseSubMenu:
			break;

			case Type.SetActiveSubMenuShopScroll:
			{
				// Finds the root "Canvas" and then its "UIItemShop" child. values[0] must be a
				// boxed bool.
				GameObject.Find( "Canvas" ).transform.FindChild( "UIItemShop" ).GetComponentInChildren<BlTable>().SetScrollEnable( ( bool )result.values[ 0 ] );
			}
			break;

			// Casts the ItemShop slot of LayerArray to UIItemShopLayer and passes values[0], a
			// boxed int, as the forced offset.
			case Type.SetSubMenuShopScrollOffset:
			{
				( ( UIItemShopLayer )BlSingleton<UILayerController>.Instance.LayerArray[ ( int )UILayerController.GNBLayer.ItemShop ] ).SetForceOffsetPosition( ( int )result.values[ 0 ] );
			}
			break;

			case Type.CompleteTutorial:
			{
				// values[0] is a boxed int tutorial identifier, which is set to Finished.
				BlSingleton<TutorialManager>.Instance.SetState( ( TutorialIdentifier )( int )result.values[ 0 ], TutorialItem.State.Finished );
			}
			break;

			case Type.SetBattleUpdate:
			{
				// values[0] is a boxed bool passed to the object manager's update switch.
				BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid( ( bool )result.values[ 0 ] );
			}
			break;

			case Type.GNBHeroFocusSomeone:
			{
				// The Heroes slot of LayerArray must hold a UIHeroLayer, or the cast throws.
				UIHeroLayer heroLayer = ( UIHeroLayer )BlSingleton<UILayerController>.Instance.LayerArray[ ( int )UILayerController.GNBLayer.Heroes ];

				heroLayer.SelectHero( ( HeroScriptData.Identifier )( int )result.values[ 0 ] );
			}
			break;


			case Type.DisableSkillCooldown:
			{
				// This writes the save-data flag that the Enable case sets back to true.
				BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown = false;
			}
			break;

			case Type.EnableSkillCooldown:
			{
				BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown = true;
			}
			break;
		}
	}


	void ActivePopup( Result result )
	{
		// values[0] is a boxed int popup type. The remaining arguments depend on which group that
		// type falls in.
		TutorialPopupManager.Type type = ( TutorialPopupManager.Type )( int )result.values[ 0 ];

		switch( type )
		{
			case TutorialPopupManager.Type.SurvivorsLevelUpStep1:
			case TutorialPopupManager.Type.SurvivorsSkillStep1:
			case TutorialPopupManager.Type.GoldMineStep1:
			case TutorialPopupManager.Type.ItemShopStep1:
			case TutorialPopupManager.Type.LabStep1:
			{
				// Notification popups take two strings, values[1] and values[2].
				BlSingleton<TutorialPopupManager>.Instance.CreateNotiPopup( type, ( string )result.values[ 1 ], ( string )result.values[ 2 ] );
			}
			break;

			case TutorialPopupManager.Type.SurvivorsLevelUpStep2:
			case TutorialPopupManager.Type.SurvivorsSkillStep2:
			case TutorialPopupManager.Type.GoldMineStep2:
			case TutorialPopupManager.Type.ItemShopStep2:
			case TutorialPopupManager.Type.LabStep2:
			case TutorialPopupManager.Type.BossStep1:
			case TutorialPopupManager.Type.BossSuccessStep1:
			case TutorialPopupManager.Type.BossRetryStep1:
			case TutorialPopupManager.Type.BossRetryStep2:
			case TutorialPopupManager.Type.BossRetryFailStep1:
			case TutorialPopupManager.Type.BossRetrySuccessStep1:
			{
				// One-button popups take three strings, values[1] to values[3], plus an optional
				// UnityAction in values[4]. Without it, null is passed. Popup types not listed
				// create nothing.
				UnityEngine.Events.UnityAction action = null;
				if( result.values.Length >= 5 )
				{
					action = ( UnityEngine.Events.UnityAction )result.values[ 4 ];
				}

				BlSingleton<TutorialPopupManager>.Instance.CreateOneButtonPopup( type, ( string )result.values[ 1 ], ( string )result.values[ 2 ], ( string )result.values[ 3 ], action );
			}
			break;
		}
	}
}
