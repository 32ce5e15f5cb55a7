/*
 * Keeps every save value in memory in three dictionaries. These are read from the file once, by
 * load or on first access through get, and are written back only when Save is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

// The game's save data: ints, floats and strings kept in one file in the data folder, read once.
public static class DataSaver
{
	public class Data
	{
		/// <summary>
		/// These are public properties with setters because System.Text.Json serializes public
		/// properties, not fields.
		/// </summary>
		public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int> ();
		public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float> ();
		public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string> ();
	}

	public static bool loadedOK = true;

	static Data data;

	static string path { get { return Path.Combine (Application.persistentDataPath, "save.json"); } }

	public static void load ()
	{
		data = new Data ();
		loadedOK = true;
		// A missing file gives empty data and leaves loadedOK true.
		if (!File.Exists (path)) {
			return;
		}
		try {
			data = JsonSerializer.Deserialize<Data> (File.ReadAllText (path));
		} catch (System.Exception e) {
			Debug.LogError ("SAVE FILE: " + e.Message);
			data = null;
		}
		// An unreadable file, or one lacking any of the three dictionaries, gives empty data and
		// sets loadedOK to false.
		if (data == null || data.ints == null || data.floats == null || data.strings == null) {
			data = new Data ();
			loadedOK = false;
		}
	}

	static Data get ()
	{
		if (data == null) {
			load ();
		}
		return data;
	}

	public static void Save ()
	{
		Directory.CreateDirectory (Application.persistentDataPath);
		// The whole file is overwritten with all three dictionaries.
		File.WriteAllText (path, JsonSerializer.Serialize (get ()));
	}

	public static bool hasIntKey (string key)
	{
		return get ().ints.ContainsKey (key);
	}

	public static int GetInt (string key, int def)
	{
		int v;
		return get ().ints.TryGetValue (key, out v) ? v : def;
	}

	public static float GetFloat (string key, float def)
	{
		float v;
		return get ().floats.TryGetValue (key, out v) ? v : def;
	}

	public static string GetString (string key, string def)
	{
		string v;
		return get ().strings.TryGetValue (key, out v) ? v : def;
	}

	public static void SetInt (string key, int v)
	{
		get ().ints [key] = v;
	}

	public static void SetFloat (string key, float v)
	{
		get ().floats [key] = v;
	}

	public static void SetString (string key, string v)
	{
		// A null value is stored as an empty string.
		get ().strings [key] = v ?? string.Empty;
	}
}
