/*
 * Keeps three friend-list contexts (return-gift, invite and gift) and loads all three in parallel.
 * It then waits until each has reported back, giving up after five seconds. When the app resumes,
 * it reloads the return-gift list if needed, waits for its callback through m_bSync, then may open
 * a social popup and creates or refreshes the side-bar social button. It also rolls the random
 * gift reward that UISocialGiftCreator turns into drones.
 */
using VelmeTo;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;

public class UISocialController : MonoBehaviour
{
	public bool isInitialize = false;
	private UIPopupSocialLayer m_layer;

	public bool bEnableReturnPopup = false;

	/// <summary>
	/// Set only when all three lists report back before the time limit; OpenSocialPopup offers the
	/// invite or gift popup only when it is true.
	/// </summary>
	private bool m_bLoadedFriendInfo = false;
	public bool bLoadedFriendInfo{ get{ return m_bLoadedFriendInfo; } }

	private bool m_bSync = true;

	private UIPopupSocialReturnContext m_socialReturnGiftContext = new UIPopupSocialReturnContext();
	public UIPopupSocialReturnContext socialReturnGiftContext{ get{ return m_socialReturnGiftContext; } }

	private UIPopupSocialInviteContext m_socialInviteContext = new UIPopupSocialInviteContext();
	public UIPopupSocialInviteContext socialInviteContext{ get{ return m_socialInviteContext; } }

	private UIPopupSocialGiftContext m_socialGiftContext = new UIPopupSocialGiftContext();
	public UIPopupSocialGiftContext socialGiftContext{ get{ return m_socialGiftContext; } }

	public void Initialize()
	{
		isInitialize = true;
	}

	public void LoadFriendInfo( bool bShowLoadingImage, UnityAction finishCallback = null )
	{
		StartCoroutine( LoadFriendInfo_Coroutine( bShowLoadingImage, finishCallback ) );
	}

	public IEnumerator LoadFriendInfo_Coroutine( bool bShowLoadingImage, UnityAction finishCallback = null )
	{
		if( bShowLoadingImage )
		{
			UIInGameLoadingController.Show();
		}
		
		int finishCount = 0;
		// Cleared first so that readers see false for the whole time a reload is running.
		m_bLoadedFriendInfo = false;

		// Shared by all three contexts; each one calls it when its list has finished loading, so
		// three calls mean everything has loaded.
		UnityAction finishFunc = () =>
			{
				finishCount++;
			};

		m_socialReturnGiftContext.finishGiftCallback = finishFunc;
		m_socialReturnGiftContext.ClearFriendList();
		m_socialReturnGiftContext.LoadFriendGiftList();

		m_socialInviteContext.finishCallback = finishFunc;
		m_socialInviteContext.ClearFriendList();
		m_socialInviteContext.LoadFriendList();

		m_socialGiftContext.finishCallback = finishFunc;
		m_socialGiftContext.ClearFriendList();
		m_socialGiftContext.LoadFriendList();

		float loadTime = 0.0f;
		const float loadLimitTime = 5.0f;
		
		// On timeout the coroutine exits without marking the lists loaded and without calling
		// finishCallback.
		while( finishCount < 3 )
		{
			loadTime += Time.deltaTime;
			if( loadTime >= loadLimitTime )
			{
				if( bShowLoadingImage )
				{
					UIInGameLoadingController.Hide();
				}

				yield break;
			}

			yield return null;
		}
		
		m_bLoadedFriendInfo = true;
		
		m_socialReturnGiftContext.finishCallback = null;
		m_socialInviteContext.finishCallback = null;
		m_socialGiftContext.finishCallback = null;
		
		if( bShowLoadingImage )
		{
			UIInGameLoadingController.Hide();
		}

		if( finishCallback != null )
		{
			finishCallback();
		}
	}
	
	void OnApplicationPause( bool pauseState )
	{
		if( !pauseState )
		{
			// Skipped while an advertisement is on screen, so resuming from an ad does not trigger
			// a refresh.
			if( !BlSingleton<TZAdvertiseManager>.Instance.IsShowing )
			{
				this.RefreshSocialButton();
			}
		}
	}

	void OnLevelWasLoaded( int level )
	{
		if( Application.loadedLevelName == "ScenePlay" )
		{

		}
	}
	
	public void RefreshSocialButton()
	{
		if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle ) &&
		    BlSingleton<TZFacebookManager>.Instance.IsLoggedIn() )
		{
			// StartCoroutine runs _RefreshSocialButton up to its first yield at once, so it reads
			// bEnableReturnPopup before the next line sets that flag to true.
			StartCoroutine( _RefreshSocialButton() );
		}
        bEnableReturnPopup = true;
	}

	private IEnumerator _RefreshSocialButton()
	{
		// Captures the flag and then sets it to true, so every later refresh takes the reload
		// path.
		bool enableReturnPopup = bEnableReturnPopup;
		bEnableReturnPopup = true;

		if( enableReturnPopup )
		{
			m_socialReturnGiftContext.finishGiftCallback = () => { m_bSync = true; };
			m_socialReturnGiftContext.LoadFriendGiftList();
			m_bSync = false;
		}
		else
		{
			m_bSync = true;
		}

		while( !m_bSync )
		{
			yield return null;
		}

		OpenSocialPopup( enableReturnPopup );
		CreateSocialButton();
	}

	private void OpenSocialPopup( bool bStartGame )
	{
		bool bCheck = true;

		// XOR with true inverts the flag: passing true yields false and opens no popup, while
		// passing false goes on to choose one.
		bStartGame ^= bCheck;

		if( bStartGame )
		{
			// Unreturned gifts take priority; the invite or gift popup is considered only when no
			// friend can be thanked back.
			if( CheckReturnableFriend() )
			{
				UIPopupManager.CreateSocialPopup( UISocialContextType.Return, false );
			}
			else if( m_bLoadedFriendInfo )
			{
				bool bInvite = this.m_socialInviteContext.friendList.Count > 0 ? true : false;
				bool bGift = this.m_socialGiftContext.friendList.Count > 0 ? true : false;
				
				if( bInvite && !bGift )
				{
					UIPopupManager.CreateSocialPopup( UISocialContextType.Invite, false );
				}
				else if( !bInvite && bGift )
				{
					UIPopupManager.CreateSocialPopup( UISocialContextType.Gift, false );
				}
				else if( bInvite && bGift )
				{
					// The integer Range(0, 2) returns 0 or 1, so each popup is chosen half the
					// time.
					bool rand = UnityEngine.Random.Range( 0, 2 ) == 0 ? true : false;
					if( rand )
					{
						UIPopupManager.CreateSocialPopup( UISocialContextType.Invite, false );
					}
					else 
					{
						UIPopupManager.CreateSocialPopup( UISocialContextType.Gift, false );
					}
				}
			}
		}
	}

	private void CreateSocialButton()
	{
		// The button is kept by name in the side controller. It is created once; after that, later
		// calls only refresh its gift count.
		if( !BlSingleton<InfoSideController>.Instance.Exist( "UISocialButton" ) )
		{
			GameObject prefab = BlResourcesLoader.Instance.Load( "UISocialButton.prefab" ) as GameObject;
			GameObject socialButton = GameObject.Instantiate( prefab ) as GameObject;
			socialButton.name = "UISocialButton";
			BlSingleton<InfoSideController>.Instance.Add( socialButton );
		}
		else
		{
			RectTransform socialButton = BlSingleton<InfoSideController>.Instance.Get( "UISocialButton" );
			socialButton.GetComponent<UISocialButton>().UpdateButtonState();
		}
	}

	private GiftboxDataTableRecord GenerateRandomGiftData()
	{
		return BlSingleton<GiftboxDataTable>.Instance.GetRandomFriendGift();
	}

	/// <summary>
	/// Rolls a random gift record and turns it into an amount and a drone type. Enzyme is scaled by
	/// the stage's total enzyme reward, gold by gold per tap (for example, 100 per tap with a value
	/// of 3 gives 300), and crystal uses the value as it is. Any other type returns 0 with an
	/// Enzyme drone.
	/// </summary>
	public double GetGiftReward( out DroneController.Present giftDroneType, out GiftboxDataTableRecord.GiftType giftTableType )
	{
		GiftboxDataTableRecord giftData = GenerateRandomGiftData();
		double reward = 0.0d;

		giftTableType = giftData.giftType;

		switch( giftData.giftType )
		{
			case GiftboxDataTableRecord.GiftType.Enzyme:
			{
				giftDroneType = DroneController.Present.Enzyme;
				// Uses the player's current tier and wave, so enzyme gifts grow with stage
				// progress.
				reward = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward
				(
				  (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
				  (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave
				);
				reward *= giftData.value;
			} break;

			case GiftboxDataTableRecord.GiftType.Gold:
			{
				giftDroneType = DroneController.Present.Gold;
				reward = BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerTap * giftData.value;
			} break;

			case GiftboxDataTableRecord.GiftType.Crystal:
			{
				giftDroneType = DroneController.Present.Crystal;
				reward = giftData.value;
			} break;

			default:
			{
				giftDroneType = DroneController.Present.Enzyme;
			} break;
		}

		return reward;
	}

	// 돌려주지 않은 선물이 1개라도 있다면 true
	private bool CheckReturnableFriend()
	{
		// A friend also counts only when their user id is not in the sent records; the loop checks
		// every record and does not stop at the first match.
		bool check = false;
		int count = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.receivedGiftList.Count;
		for( int i = 0; i < count; ++i )
		{
			SocialReceiveSaveDataRecord infoRecord = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.receivedGiftList[ i ];
			bool returnableFriend = !infoRecord.bReturned && !BlSingleton<SocialSaveDataManager>.Instance.socialSendData.IsRecordedUserExist( infoRecord.userId );

			if( returnableFriend )
			{
				check = true;
			}
		}
		return check;
	}
}
