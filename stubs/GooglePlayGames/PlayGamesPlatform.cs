// Stands in for Google Play Games plugin for Unity (GooglePlayGames): a local social platform; incremental achievements count their steps.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		/// <summary>Achievement id → steps added so far.</summary>
		public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok)
			{
				int had;
				AchievementSteps.TryGetValue(achievementID, out had);
				AchievementSteps[achievementID] = had + steps;
			}
			Debug.Log("[PlayGames] achievement " + achievementID + " +" + steps + " steps" + (ok ? "" : " refused: not signed in"));
			if (callback != null) callback(ok);
		}
	}
}
