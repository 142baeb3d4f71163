/*
 * A singleton front for the static BlGameCenterManager. Initialize must run first: it sets up the
 * manager and then starts sign-in. The sign-in result is ignored, and leaderboard scores are sent
 * with no callback, so callers never learn whether either call succeeded.
 */
using UnityEngine;
using System;

public class TZGameCenterManager : BlSingleton<TZGameCenterManager>
{
	//------------------------------------------------------------
	// 초기화 후 인증
	//------------------------------------------------------------
	public void Initialize()
	{
		BlGameCenterManager.Intialize();
		BlGameCenterManager.Authenticate( delegate( bool success ) { } );
	}

	//------------------------------------------------------------
	// 리더 보드 점수 등록
	//------------------------------------------------------------
	public void SetLeaderboardData( string leaderboardId, long score )
	{
		BlGameCenterManager.SetLeaderboardScore( leaderboardId, score, null );
	}

	//------------------------------------------------------------
	// 리더 보드 UI
	//------------------------------------------------------------
	public void ShowLeaderboard()
	{
		BlGameCenterManager.ShowLeaderboardUI();
	}
}
