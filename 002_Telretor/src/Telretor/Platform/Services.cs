namespace Telretor.Platform {

	/// <summary>
	/// Leaderboards. The player is never signed in, so nothing is shown or reported.
	/// </summary>
	public static class Services {

		public static bool State() {
			return false;
		}

		public static void ShowLeaderboards(System.Action<bool> callback = null) {
			if (callback != null) callback(false);
		}

		public static void UpdateLeaderboard(int board, long score) {
		}
	}
}
