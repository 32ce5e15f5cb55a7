// Stand-in for Prime31's Facebook plug-in (Facebook, FacebookAndroid, FacebookManager, P31Error): session, user, scores and achievements kept in memory; answers come a frame later.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
	public class P31Error {
		public string message;

		public P31Error(string message) {
			this.message = message;
		}
	}

	public class Facebook {
		public static Facebook instance = new Facebook();
		public MonoBehaviour surrogate;
		public string userId = "0";
		public string userName = "Player";
		public Dictionary<string, string> friendNames = new Dictionary<string, string>();
		public Dictionary<string, long> friendScores = new Dictionary<string, long>();
		public int postedScore = -1;
		// Each player's achievements, by user id.
		public Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();

		/// <summary>
		/// Only stored here; the real plug-in runs its web requests as coroutines on this
		/// MonoBehaviour.
		/// </summary>
		public void EnsureSurrogateMonobehaviour(MonoBehaviour mb) {
			surrogate = mb;
		}

		public void getScores(string appId, Action<string, object> completionHandler) {
			EngineLoop.Later(() => {
				if (!FacebookAndroid.sessionValid) {
					completionHandler("no session", null);
					return;
				}
				List<KeyValuePair<string, long>> all = friendScores.ToList();
				if (postedScore >= 0) { all.Add(new KeyValuePair<string, long>(userId, postedScore)); }
				List<object> data = new List<object>();
				foreach (KeyValuePair<string, long> s in all.OrderByDescending(s => s.Value)) {
					string name;
					if (s.Key == userId) { name = userName; } else if (!friendNames.TryGetValue(s.Key, out name)) { name = s.Key; }
					data.Add(new Dictionary<string, object> { { "user", User(s.Key, name) }, { "score", s.Value } });
				}
				completionHandler(null, new Dictionary<string, object> { { "data", data } });
			});
		}

		/// <summary>
		/// Answers at once and only records the score in memory, where the real plug-in posts it to
		/// the Graph API and answers later.
		/// </summary>
		public void postScoreWithoutAppAcessToken(int score, Action<bool, string> completionHandler) {
			bool ok = FacebookAndroid.sessionValid && FacebookAndroid.permissions.Contains("publish_actions");
			if (ok) { postedScore = score; }
			if (completionHandler != null) { completionHandler(ok, ok ? null : "error"); }
		}

		/// <summary>
		/// Only the paths me and me/achievements are answered here; the real plug-in sends any path
		/// to the Graph API.
		/// </summary>
		public void graphRequest(string path, Action<string, object> completionHandler) {
			EngineLoop.Later(() => {
				List<string> mine;
				if (path == "me" && FacebookAndroid.sessionValid) {
					completionHandler(null, User(userId, userName));
				} else if (path == "me/achievements" && FacebookAndroid.sessionValid) {
					achievements.TryGetValue(userId, out mine);
					completionHandler(null, new Dictionary<string, object> { { "data", (mine ?? new List<string>()).Select(a => (object)new Dictionary<string, object> { { "achievement", new Dictionary<string, object> { { "id", a } } } }).ToList() } });
				} else {
					completionHandler(FacebookAndroid.sessionValid ? "unknown path" : "no session", null);
				}
			});
		}

		static Dictionary<string, object> User(string id, string name) {
			return new Dictionary<string, object> { { "id", id }, { "name", name } };
		}
	}

	public static class FacebookAndroid {
		public static bool sessionValid;
		public static List<object> permissions = new List<object>();
		public static bool loginAllowed;
		public static bool publishAllowed;

		/// <summary>
		/// Does nothing here, unlike the real plug-in, which sets up the native Facebook SDK.
		/// </summary>
		public static void init(bool printDebug) {
		}

		public static bool isSessionValid() {
			return sessionValid;
		}

		public static List<object> getSessionPermissions() {
			return new List<object>(permissions);
		}

		// The session opens or fails a frame later, as the plug-in answers later.
		public static void login() {
			EngineLoop.Later(() => {
				if (loginAllowed) {
					sessionValid = true;
					if (!permissions.Contains("public_profile")) { permissions.Add("public_profile"); }
					FacebookManager.sessionOpened();
				} else {
					FacebookManager.loginFailed(new P31Error("login failed"));
				}
			});
		}

		public static void reauthorizeWithPublishPermissions(string[] newPermissions) {
			if (sessionValid && publishAllowed) {
				foreach (string p in newPermissions) {
					if (!permissions.Contains(p)) { permissions.Add(p); }
				}
				FacebookManager.reauthorizationSucceeded();
			} else {
				FacebookManager.reauthorizationFailed(new P31Error(sessionValid ? "permission denied" : "no session"));
			}
		}

		public static void logout() {
			sessionValid = false;
			permissions.Clear();
		}
	}

	public static class FacebookManager {
		public static event Action sessionOpenedEvent;
		public static event Action preLoginSucceededEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;

		internal static void sessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void loginFailed(P31Error e) { if (loginFailedEvent != null) loginFailedEvent(e); }
		internal static void reauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
		internal static void reauthorizationFailed(P31Error e) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(e); }
	}
}
