// Stand-in for the Unity engine: Application, Debug, audio, WWW/WWWForm and WaitForSeconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Application {
		public static string persistentDataPath = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")) ? Path.Combine(Path.GetTempPath(), "game-data") : Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		public static string lastOpenedURL;

		/// <summary>
		/// The address is only recorded here. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) {
			lastOpenedURL = url;
		}
	}

	public static class Debug {
		public static List<string> errors = new List<string>();

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			errors.Add(message + "");
			Console.Error.WriteLine(message);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing is played: isPlaying just becomes true when a clip is set and stays true until
		/// Pause, since no clip ever ends here.
		/// </summary>
		public void Play() {
			isPlaying = clip;
		}

		public void Pause() {
			isPlaying = false;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}

	public class WWW {
		static HttpClient client = new HttpClient();
		Task request;

		public string error { get; private set; }

		public string text { get; private set; } = "";

		public bool isDone { get { return request.IsCompleted; } }

		public WWW(string url, WWWForm form) {
			request = Task.Run(async () => {
				try {
					HttpResponseMessage res = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					text = await res.Content.ReadAsStringAsync();
					if (!res.IsSuccessStatusCode) {
						error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}

		internal bool Wait() {
			return request.Wait(10000);
		}
	}
}
