namespace Telretor.Platform {

	/// <summary>
	/// Leaderboards. The player is never signed in and the sign-in never answers, so nothing is shown, called back or reported.
	/// </summary>
	public static class Services {

		public static bool State() {
			return false;
		}

		public static void ShowLeaderboards(System.Action<bool> callback = null) {
		}

		public static void UpdateLeaderboard(int board, long score) {
		}
	}
}
