/*
 * Static front end for platform sign-in, achievements and leaderboards. Each method works through
 * one BlGameCenter_Android instance, created in a static field when the class is first used, so
 * all callers share its state. Authenticate checks the current sign-in before forwarding, and the
 * other methods pass their arguments straight through.
 */
using UnityEngine;
using System;


public static class BlGameCenterManager
{
	private static BlGameCenter_Android m_gameCenter = new BlGameCenter_Android();

	//------------------------------------------------------------
	// 초기화 작업
	//------------------------------------------------------------
	public static void Intialize()
	{
		m_gameCenter.Initialize();
	}

	//------------------------------------------------------------
	// 인증 기능 수행
	//------------------------------------------------------------
	public static void Authenticate( Action<bool> successCallback )
	{
		// Sign-in starts only when not already signed in; successCallback is then handed to the
		// instance, and its result comes from there.
		if( IsAuthenticated() == false )
		{
			m_gameCenter.Authenticate( successCallback );
		}
		else if( successCallback != null )
		{
			// Already signed in: the callback gets true at once, and a null callback is skipped.
			successCallback( true );
		}
	}

	//------------------------------------------------------------
	// 인증 유무 판단
	//------------------------------------------------------------
	public static	bool	IsAuthenticated()
	{
		return m_gameCenter.IsAuthenticated();
	}

	//------------------------------------------------------------
	// 업적 부분
	//------------------------------------------------------------
	public static void SetAchievementData(string achievementId, double value, Action<bool> successCallback)
	{
		// achievementId, value and the callback are passed on unchanged; how value is applied is
		// up to the instance.
		m_gameCenter.SetAchievementData( achievementId, value, successCallback );
	}

	//------------------------------------------------------------
	// 
	//------------------------------------------------------------
	public static void SetIncreasementAchievementData(string achievementId, double value, Action<bool> successCallback)
	{
		m_gameCenter.SetIncreasementAchievementData( achievementId, value, successCallback );
	}

	//------------------------------------------------------------
	// 리더 보드 부분
	//------------------------------------------------------------
	public static	void SetLeaderboardScore( string leaderBoardId, long score, Action<bool> successCallback )
	{
		m_gameCenter.SetLeaderboardScore( leaderBoardId, score, successCallback );
	}

	//------------------------------------------------------------
	// UI 보여줌
	//------------------------------------------------------------
	public static	void ShowAchievementUI()
	{
		m_gameCenter.ShowAchievementUI();
	}

	//------------------------------------------------------------
	// UI 보여줌
	//------------------------------------------------------------
	public static	void ShowLeaderboardUI()
	{
		m_gameCenter.ShowLeaderboardUI();
	}
}
