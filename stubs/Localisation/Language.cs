// Stand-in for the localisation plug-in: strings read from Languages/<CODE>.txt ("KEY = text" lines).
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN, FR, ES, IT, DE, JA, KO, PT, ZZ }

public static class Language {
	public static LanguageCode current = LanguageCode.EN;
	static Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

	public static LanguageCode CurrentLanguage() {
		return current;
	}

	public static string Get(string key) {
		string text;
		if (Table(current).TryGetValue(key, out text) || Table(LanguageCode.EN).TryGetValue(key, out text)) {
			return text;
		}
		return key;
	}

	static Dictionary<string, string> Table(LanguageCode code) {
		Dictionary<string, string> table;
		lock (tables) {
			if (!tables.TryGetValue(code, out table)) {
				table = new Dictionary<string, string>();
				string path = Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int eq = line.IndexOf('=');
						if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#") || eq < 0) { continue; }
						table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
					}
				}
				tables[code] = table;
			}
		}
		return table;
	}
}
