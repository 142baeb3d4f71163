/*
 * Shows a prompt asking the player to leave a review, with at most one popup open at a time. Awake
 * takes a snapshot of the hero unlock flag at m_larryIndex, the watched video count and the awaken
 * count. Update then opens the popup when a video has been watched since that snapshot, or when
 * that hero has just been unlocked with the awaken count unchanged. Either case applies only while
 * no UI layer is open. Both buttons hide this object, which stops further checks.
 */
using UnityEngine;
using System;

public class TZReviewLeadController : MonoBehaviour 
{
	private bool m_larryUnlocked;
	private int m_oldWatchedVideoCount;
	private int m_awakenCount;
	private UIPopupTwoButton m_popup;
	private int m_larryIndex = 5;

	void Awake()
	{
		m_larryUnlocked = (bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[m_larryIndex];
		m_oldWatchedVideoCount = BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds;
		m_awakenCount = (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount;
	}

	// Use this for initialization
	void Start () 
	{
		// Players who have reviewed never see the prompt. Once the hero prompt has been shown, it
		// stays hidden for 30 days after it was last displayed, compared in local time.
		if( BlSingleton<GameSaveDataManager>.Instance.estimate.isReviewed )
		{
			gameObject.SetActive( false );
		}
		else if( BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview )
		{
			double timeDiffernce = (TZNetworkTime.currentTime.ToLocalTime () - BlSingleton<GameSaveDataManager>.Instance.estimate.lastSeenReview).TotalDays;
			if( timeDiffernce < 30 )
			{
				gameObject.SetActive( false );
			}
		}
	}

	void Update()
	{
		// This branch runs every frame while its conditions hold, so the null check in
		// CreateReviewLeadPopup is what keeps popups from stacking.
		if( BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview &&
		    BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds != m_oldWatchedVideoCount &&
		    BlSingleton<UILayerController>.Instance.IsLayerOpened == false )
		{
			CreateReviewLeadPopup();
		}

		//제이미 잠금 상태가 lock -> unlock 으로 변경되었을때,
		if( BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview == false &&
		    !m_larryUnlocked &&
		    m_awakenCount == (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount &&
		    (bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[m_larryIndex] &&
		    BlSingleton<UILayerController>.Instance.IsLayerOpened == false )
		{
			// The flag is set before the popup opens, so this branch fires only once and later
			// prompts come from the video path.
			BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview = true;
			CreateReviewLeadPopup();
		}
	}

    
	private void CreateReviewLeadPopup()
	{
		if( m_popup != null )
			return;

		m_popup = UIPopupManager.CreateTwoButtonPopup(
		                                              BlSingleton<StringDataTable>.Instance.Get( "rvi001" ), 
		                                              BlSingleton<StringDataTable>.Instance.Get( "rvi002" ), 
		                                              BlSingleton<StringDataTable>.Instance.Get( "rvi004" ), 
		                                              BlSingleton<StringDataTable>.Instance.Get( "rvi003" ), 
		                                              OnAfterClickEvent, OnReviewButtonClicked );
		// Stored in local time to match the local-time comparison in Start.
		BlSingleton<GameSaveDataManager>.Instance.estimate.lastSeenReview = System.DateTime.Now;
	}

	private void OnAfterClickEvent()
	{
		gameObject.SetActive( false );
	}

	private void OnReviewButtonClicked()
	{
		// Marked as reviewed before the link opens, so Start hides the prompt from then on.
		BlSingleton<GameSaveDataManager>.Instance.estimate.isReviewed = true;
        Application.OpenURL("http://reviews.example/storelink.html");
		OnAfterClickEvent();
	}
}
