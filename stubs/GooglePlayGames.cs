// Stand-in for Google Play Games: not its code, only the members that src/ calls. Once activated
// it is the social platform; sign-in succeeds unless a test says it fails.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool signInFails;

		public static void Activate() => Social.Active = new PlayGamesPlatform();

		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> callback) => callback(!signInFails);

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine($"[play games] score {score} reported to {board}");
			callback(true);
		}

		public void ShowLeaderboardUI() => Console.WriteLine("[play games] the leaderboard opens");
	}
}
