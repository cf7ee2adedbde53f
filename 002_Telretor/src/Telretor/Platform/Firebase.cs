namespace Telretor.Platform {

	/// <summary>
	/// Remote configuration. No values are fetched, so every read gives its default.
	/// </summary>
	public static class Firebase {

		public static class Parameters {

			public static int GetInt(string key, int defaultValue = 0) {
				return defaultValue;
			}

			public static float GetFloat(string key, float defaultValue = 0) {
				return defaultValue;
			}

			public static string GetString(string key) {
				return string.Empty;
			}
		}
	}
}
