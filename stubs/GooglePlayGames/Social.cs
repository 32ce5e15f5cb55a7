// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms, backed by the Google Play Games stand-in.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static ILocalUser localUser {
			get {
				PlayGamesPlatform p = PlayGamesPlatform.Instance;
				// A new profile is built on every read, so a profile kept from an earlier read
				// never becomes authenticated after sign-in. In the plug-in, localUser stays the
				// same object.
				return new UserProfile(p.signedIn ? p.userId : string.Empty, p.signedIn ? p.userName : string.Empty, p.signedIn);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			PlayGamesPlatform.Instance.ReportScore(score, board, callback);
		}

		public static void LoadUsers(string[] userIds, Action<IUserProfile[]> callback) {
			PlayGamesPlatform p = PlayGamesPlatform.Instance;
			List<IUserProfile> found = new List<IUserProfile>();
			foreach (string id in userIds) {
				string name;
				if (p.signedIn && id == p.userId) {
					found.Add(new UserProfile(id, p.userName, true));
				} else if (p.players.TryGetValue(id, out name)) {
					found.Add(new UserProfile(id, name, false));
				}
			}
			callback(found.ToArray());
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			PlayGamesPlatform p = PlayGamesPlatform.Instance;
			List<string> unlocked;
			List<IAchievement> found = new List<IAchievement>();
			if (p.signedIn && p.achievements.TryGetValue(p.userId, out unlocked)) {
				foreach (string id in unlocked) {
					found.Add(new Achievement { id = id, completed = true });
				}
			}
			callback(found.ToArray());
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface IScore {
		string userID { get; }
		long value { get; }
	}

	public interface IUserProfile {
		string id { get; }
		string userName { get; }
	}

	public interface IAchievement {
		string id { get; }
		bool completed { get; }
	}

	public class Achievement : IAchievement {
		public string id { get; set; }
		public bool completed { get; set; }
	}

	public interface ILocalUser : IUserProfile {
		bool authenticated { get; }
	}

	public class Score : IScore {
		public string userID { get; set; }
		public long value { get; set; }

		public Score(string userID, long value) {
			this.userID = userID;
			this.value = value;
		}
	}

	public class UserProfile : ILocalUser {
		public string id { get; set; }
		public string userName { get; set; }
		public bool authenticated { get; set; }

		public UserProfile(string id, string userName, bool authenticated) {
			this.id = id;
			this.userName = userName;
			this.authenticated = authenticated;
		}
	}
}
