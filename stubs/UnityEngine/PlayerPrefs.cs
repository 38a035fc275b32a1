// Stand-in for the game engine's saved settings (the engine itself can't be had here): integers
// by key, kept in a small text file of "key=value" lines so that they survive a restart.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		// Where the file is kept; the tests point it at a temporary file.
		public static string Path {
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path)) {
							int eq = line.LastIndexOf('=');
							int value;
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out value))
								values[line.Substring(0, eq)] = value;
						}
				}
				return values;
			}
		}

		// 0 for a missing key.
		public static int GetInt(string key)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
