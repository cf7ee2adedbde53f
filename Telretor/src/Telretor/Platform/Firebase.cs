using System.Globalization;
using System.IO;

namespace Telretor.Platform {

	/// <summary>
	/// Remote configuration, standing in for the remote-config server: the values are read from the file
	/// "remote-config" in the data folder, one key=value a line. A missing key, or no file, gives the default.
	/// </summary>
	public static class Firebase {

		public static class Parameters {

			public static int GetInt(string key, int defaultValue = 0) {
				int value;
				return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
			}

			public static float GetFloat(string key, float defaultValue = 0) {
				float value;
				return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
			}

			public static string GetString(string key) {
				return Get(key) ?? string.Empty;
			}

			static string Get(string key) {
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "remote-config");
				if (!File.Exists(file)) return null;
				foreach (string line in File.ReadAllLines(file)) {
					int equals = line.IndexOf('=');
					if (equals > 0 && line.Substring(0, equals).Trim() == key) return line.Substring(equals + 1);
				}
				return null;
			}
		}
	}
}
