// Stands in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms, .GameCenter): the local user signs in at once; reported scores and achievements are kept in Local's lists and logged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Only sign-in and the user's id and name are declared here, while Unity's ILocalUser also
	/// extends IUserProfile and carries friends, an underage flag and more.
	/// </summary>
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	/// <summary>
	/// Only reporting and the two UIs are declared here, while Unity's ISocialPlatform also
	/// declares authenticating, loading users, scores and achievements, and creating leaderboards
	/// and achievements.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get { return "0"; } }
		public string userName { get { return "Lerpz"; } }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}
	}

	/// <summary>The platform that answers on this machine; every platform here keeps its reports in these shared lists.</summary>
	public class Local : ISocialPlatform
	{
		static readonly LocalUser user = new LocalUser();
		/// <summary>Achievement id → last reported progress (percent).</summary>
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		/// <summary>Reported scores, in order: (leaderboard id, score).</summary>
		public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
		/// <summary>Names of the UIs asked to be shown, in order.</summary>
		public static readonly List<string> ShownUIs = new List<string>();

		public ILocalUser localUser { get { return user; } }

		public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) Achievements[achievementID] = progress;
			Debug.Log("[Social] achievement " + achievementID + " progress " + progress + (ok ? "" : " refused: not signed in"));
			if (callback != null) callback(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) Scores.Add(new KeyValuePair<string, long>(board, score));
			Debug.Log("[Social] score " + score + " on " + board + (ok ? "" : " refused: not signed in"));
			if (callback != null) callback(ok);
		}

		public void ShowAchievementsUI() { ShownUIs.Add("Achievements"); Debug.Log("[Social] show achievements UI"); }
		public void ShowLeaderboardUI() { ShownUIs.Add("Leaderboard"); Debug.Log("[Social] show leaderboard UI"); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		public static bool ShowsCompletionBanner { get; private set; }
		public static void ShowDefaultAchievementCompletionBanner(bool value) { ShowsCompletionBanner = value; }
	}
}
