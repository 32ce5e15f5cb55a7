// Stand-in for the Google Play Games plug-in (PlayGamesPlatform, BasicApi): sign-in (a frame later), players, leaderboards and achievements kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public bool accountAvailable;
		public string userId = "local";
		public string userName = "Player";
		public bool signedIn;
		public Dictionary<string, string> players = new Dictionary<string, string>();
		public Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
		// Each player's unlocked achievements, by user id.
		public Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();

		public void Authenticate(Action<bool> callback, bool silent) {
			UnityEngine.EngineLoop.Later(() => {
				signedIn = accountAvailable;
				if (callback != null) { callback(signedIn); }
			});
		}

		public void SignOut() {
			signedIn = false;
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) {
			LeaderboardScoreData data = new LeaderboardScoreData { Id = leaderboardId, Status = ResponseStatus.NotAuthorized, Scores = new IScore[0], PlayerScore = new Score(userId, 0) };
			if (signedIn) {
				Dictionary<string, long> board;
				scores.TryGetValue(leaderboardId, out board);
				board = board ?? new Dictionary<string, long>();
				data.Status = ResponseStatus.Success;
				// The start, collection and time span arguments are ignored here, so the rows are
				// always the best all-time scores of the signed-in player and the known players,
				// highest first; the plug-in honours all three.
				data.Scores = board.Where(s => s.Key == userId || players.ContainsKey(s.Key)).OrderByDescending(s => s.Value).Take(rowCount).Select(s => (IScore)new Score(s.Key, s.Value)).ToArray();
				long mine;
				board.TryGetValue(userId, out mine);
				data.PlayerScore = new Score(userId, mine);
			}
			callback(data);
		}

		internal void ReportScore(long score, string board, Action<bool> callback) {
			if (signedIn) {
				if (!scores.ContainsKey(board)) { scores[board] = new Dictionary<string, long>(); }
				long best;
				if (!scores[board].TryGetValue(userId, out best) || score > best) { scores[board][userId] = score; }
			}
			if (callback != null) { callback(signedIn); }
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public enum LeaderboardStart { TopScores, PlayerCentered }
	public enum LeaderboardCollection { Public, Social }
	public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }
	public enum ResponseStatus { Success = 1, SuccessWithStale = 2, InternalError = -2, NotAuthorized = -3 }

	public class LeaderboardScoreData {
		public ResponseStatus Status { get; set; }
		public string Id { get; set; }
		public IScore[] Scores { get; set; }
		public IScore PlayerScore { get; set; }
	}
}
