// Stand-in for the Google Play Games sign-in and achievement service (GooglePlayGames,
// GooglePlayGames.BasicApi), in memory: sign-in always succeeds, achievements and leaderboard
// scores are kept for this run only.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		public readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		/// <summary>The best score of each leaderboard.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public ILocalUser localUser => user;

		/// <summary>Makes the platform Social's active one.</summary>
		public static PlayGamesPlatform Activate() {
			Instance ??= new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// The silent flag is ignored here; the real service skips its sign-in screen when silent
		/// and can pass false on failure.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent = false) {
			user.authenticated = true;
			callback(true);
		}

		public void SignOut() => user.authenticated = false;

		public Achievement GetAchievement(string achievementId) {
			if (!achievements.TryGetValue(achievementId, out Achievement achievement))
				achievements[achievementId] = achievement = new Achievement { Id = achievementId, Name = achievementId };
			return achievement;
		}

		/// <summary>
		/// This callback, like those of IncrementAchievement and ReportScore, always gets true at
		/// once, whereas the real service passes false when a request fails.
		/// </summary>
		public void ReportProgress(string achievementId, double progress, Action<bool> callback) {
			if (progress >= 100)
				GetAchievement(achievementId).IsUnlocked = true;
			callback(true);
		}

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) {
			Achievement achievement = GetAchievement(achievementId);
			achievement.CurrentSteps += steps;
			achievement.IsUnlocked |= achievement.CurrentSteps >= achievement.TotalSteps;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
			callback(true);
		}

		public void ShowAchievementsUI() {
			Console.WriteLine("[play games] achievements:");
			foreach (Achievement a in achievements.Values)
				Console.WriteLine($"[play games] achievement {a.Name}: {a.CurrentSteps}/{a.TotalSteps}{(a.IsUnlocked ? " unlocked" : "")}");
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine($"[play games] leaderboard {board}: {scores.GetValueOrDefault(board)}");
		}

		private class PlayGamesLocalUser : ILocalUser {
			public bool authenticated { get; set; }
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class Achievement {
		/// <summary>The one total at which every incremental achievement unlocks.</summary>
		public const int Total = 5;
		public string Id, Name;
		public int CurrentSteps;
		public int TotalSteps = Total;
		public bool IsUnlocked;
	}
}
