// Stand-in for the Google Play Games sign-in service (not rebuilt): PlayGamesPlatform becomes Social's platform,
// and PlayGamesService is its host side: whether sign-in works, and the achievements the service holds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public static class PlayGamesService
	{
		public static bool SignInFails;
		// achievement id -> percent completed, as the service holds them
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static readonly List<string> Reported = new List<string>();
		internal static void Reset()
		{
			SignInFails = false;
			Achievements.Clear();
			Reported.Clear();
			PlayGamesPlatform.Instance.user.signedIn = false;
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		internal class LocalUser : ILocalUser
		{
			internal bool signedIn;
			public void Authenticate(Action<bool> callback)
			{
				signedIn = !PlayGamesService.SignInFails;
				callback(signedIn);
			}
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
		}

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		internal readonly LocalUser user = new LocalUser();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
		public ILocalUser localUser { get { return user; } }
		public bool IsAuthenticated() { return user.signedIn; }

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(PlayGamesService.Achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
		}

		/// <summary>
		/// This succeeds at once and keeps the larger of the old and new percent; the real plugin
		/// reports over the network and calls back later.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			PlayGamesService.Reported.Add(achievementID);
			double current;
			PlayGamesService.Achievements.TryGetValue(achievementID, out current);
			PlayGamesService.Achievements[achievementID] = Math.Max(current, progress);
			callback(true);
		}

		/// <summary>
		/// This prints the achievements to the console instead of opening the Play Games
		/// achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			foreach (KeyValuePair<string, double> a in PlayGamesService.Achievements)
				Console.WriteLine("Achievement " + a.Key + ": " + a.Value + "%");
		}
	}
}
