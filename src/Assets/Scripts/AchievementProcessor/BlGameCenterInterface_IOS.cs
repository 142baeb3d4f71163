/*
 * Routes sign-in, achievement and leaderboard calls to Game Center through Unity's Social API on
 * iOS. Initialize turns on the system completion banner for achievements, and the report methods
 * skip the call, and its callback, unless the local user is signed in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class BlGameCenter_IOS : BlGameCenterInterface {

	public BlGameCenter_IOS() {
	}

	public virtual void Initialize () {
		//Denotes whether the cpmpletion banners should be shown by default. 
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
	}

	public void Authenticate (Action<bool> successCallback) {
		// Unlike the Android class, this asks Social to authenticate even when the user is already
		// signed in.
		Social.localUser.Authenticate(successCallback);
	}

	public bool IsAuthenticated () {
		return Social.localUser.authenticated;
	}

	public void SetAchievementData (string achievementID, double progress, Action<bool> successCallback) {
		if (IsAuthenticated() == true) {
			Social.ReportProgress(achievementID, progress, successCallback);
		}
	}

	public void SetIncreasementAchievementData (string achievementID, double progress, Action<bool> successCallback) {
		// The value is reported as absolute progress through SetAchievementData, not added to a
		// stored count.
		SetAchievementData(achievementID, progress, successCallback);
	}

	public void SetLeaderboardScore (string leaderboardID, long score, Action<bool> successCallback) {
		if (IsAuthenticated() == true) {
			Social.ReportScore(score, leaderboardID, successCallback);
		}
	}

	public void ShowAchievementUI () {
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderboardUI () {
		Social.ShowLeaderboardUI();
	}
	
	protected virtual void OnAuthenticateHandle (bool success) {
		
	}

	protected virtual void OnAchievementHandle (bool success) {
		
	}

	protected virtual void OnUserScoreHandler (bool success) {
		
	}
}
