// Stand-in for the Play Games sign-in service: signing in succeeds at once as a local player and
// lasts while the program runs; reported scores are kept per board id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();
		Dictionary<string, long> best = new Dictionary<string, long> ();
		public bool authenticated { get; private set; }
		public ILocalUser localUser => this;
		public static void Activate () => Social.Active = Instance;
		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback (true);
		}
		public void SignOut () => authenticated = false;
		public void ReportScore (long score, string board, Action<bool> callback) {
			best [board] = Math.Max (score, best.GetValueOrDefault (board));
			callback (true);
		}
		public void ShowLeaderboardUI (string board) => Console.WriteLine ("leaderboard " + board + ": best " + best.GetValueOrDefault (board));
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration { }
}
