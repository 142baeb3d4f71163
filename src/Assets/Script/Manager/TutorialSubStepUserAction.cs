/*
 * Lists the user actions a tutorial sub-step waits for, and latches whether one of them has been
 * performed. Input handlers call Valid with the action and its argument, and a match sets the
 * latch. OnUpdate polls the popup manager for ClosePopup. EnteredValiedUserAction reports the
 * latch, and an empty list counts as already satisfied.
 */
using UnityEngine;
using System.Collections.Generic;



public class TutorialSubStepUserAction
{
	public enum Type
	{
		GNB_Select,
		
		SubMenu_Upgrade,
		
		ActivateHeroSkill,

		ClosePopup,

		SelectShopTableItem,

		SelectLabUpgradeItem,

		Battle_Select_RetryButton,


		Etc
	};


	class UserAction
	{
		public Type			type;
		public object[]		values;
	};


	List< UserAction > userActionList = new List<UserAction>();
	/// <summary>
	/// Only ever set to true within this object, so once a match occurs it stays set.
	/// </summary>
	bool enteredValidUserAction = false;


	public void AddUserAction( Type type, params object[] values )
	{
		UserAction userAction = new UserAction();

		userAction.type = type;

		userAction.values = values;

		userActionList.Add( userAction );
	}


	/// <summary>
	/// Returns true when no actions are listed, so such steps need no input.
	/// </summary>
	public bool EnteredValiedUserAction()
	{
		if( userActionList.Count == 0 )
		{
			return true;
		}

		return enteredValidUserAction;	
	}


	/// <summary>
	/// Get returns the first entry of this type, and values[0] is compared as an int. For example,
	/// an expected GNB_Select of 2 matches a call with 2 and sets the latch.
	/// </summary>
	public bool Valid( Type type, params object[] values )
	{
		UserAction userAction = Get( type );

		bool returnValue = false;
		
		if( userAction != null )
		{
			switch( type )
			{
				case Type.GNB_Select:
				{
					if( ( int )userAction.values[ 0 ] == ( int )values[ 0 ] )
					{
						returnValue = true;
					}
				}
				break;

				case Type.SubMenu_Upgrade:
				{
					returnValue = true;
				}
				break;

				case Type.ActivateHeroSkill:
				{
					if( ( int )userAction.values[ 0 ] == ( int )values[ 0 ] )
					{
						returnValue = true;
					}
				}
				break;

				// ClosePopup never matches here. It is detected in OnUpdate.
				case Type.ClosePopup:
				break;

				case Type.SelectShopTableItem:
				{
					if( ( int )values[ 0 ] == ( int )userAction.values[ 0 ] )
					{
						returnValue = true;
					}
				}
				break;

				case Type.SelectLabUpgradeItem:
				{
					if( ( int )values[ 0 ] == ( int )userAction.values[ 0 ] )
					{
						returnValue = true;
					}
				}
				break;

				case Type.Battle_Select_RetryButton:
				{
					returnValue = true;
				}
				break;
			}
		}

		if( returnValue == true )
		{
			enteredValidUserAction = true;
		}

		return returnValue;
	}


	UserAction Get( Type type )
	{
		for( int i = 0, count = userActionList.Count; i < count; ++i )
		{
			if( userActionList[ i ].type == type )
			{
				return userActionList[ i ];
			}
		}

		return null;
	}


	/// <summary>
	/// Polls every listed ClosePopup entry. The latch is set when no popup exists or the current
	/// popup is closing.
	/// </summary>
	public void OnUpdate()
	{
		for( int i = 0, count = userActionList.Count; i < count; ++i )
		{
			switch( userActionList[ i ].type )
			{
				case Type.ClosePopup:
				{
					if( TutorialPopupManager.currentPopup == null )
					{
						enteredValidUserAction = true;
					}
					else if( TutorialPopupManager.currentPopup != null && TutorialPopupManager.currentPopup.IsClosing == true )
					{
						enteredValidUserAction = true;
					}
				}
				break;
			}
		}
	}
}
