/*
 * Routes sign-in, achievement and leaderboard calls to the Google Play Games service through
 * Unity's Social API on Android. Initialize must run first, since activating the platform is what
 * makes the Social calls below reach Play Games. Each report call is dropped, without invoking its
 * callback, while the local user is not signed in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class BlGameCenter_Android : BlGameCenterInterface {

	public BlGameCenter_Android() {
	}

	public virtual void Initialize () {
		PlayGamesPlatform.Activate();
	}

	public void Authenticate (Action<bool> successCallback) {
		// When the user is already signed in nothing happens and the callback is never invoked.
		if(IsAuthenticated() == false) {
			Social.localUser.Authenticate(successCallback);
		}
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
		if (IsAuthenticated() == true) {
			// Progress is truncated to a whole step count, so 2.7 sends 2 steps.
			PlayGamesPlatform.Instance.IncrementAchievement(achievementID, (int)progress, successCallback);
		}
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
