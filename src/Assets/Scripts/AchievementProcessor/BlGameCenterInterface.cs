/*
 * Declares the game-center operations a platform backend supplies: setup, sign-in, setting or
 * increasing achievement progress, posting a leaderboard score and showing both UIs. Results come
 * back through bool callbacks.
 */
using System;

public interface BlGameCenterInterface {
	void Initialize ();
	void Authenticate (Action<bool> successCallback);
	bool IsAuthenticated ();
	void SetAchievementData (string achievementID, double progress, Action<bool> successCallback);
	void SetIncreasementAchievementData (string achievementID, double progress, Action<bool> successCallback);
	void SetLeaderboardScore (string leaderboardID, long score, Action<bool> successCallback);
	void ShowAchievementUI ();
	void ShowLeaderboardUI ();
}
