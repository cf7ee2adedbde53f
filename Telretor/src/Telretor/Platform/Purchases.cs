namespace Telretor.Platform {

	/// <summary>
	/// In-app purchases. The store answers unpaid, so a purchase or a restore ends in FAILURE.
	/// </summary>
	public static class Purchases {

		public enum State {
			SUCCESS,
			FAILURE,
			PENDING,
			CANCELED
		}

		public static void Purchase(string product, System.Action<State> callback) {
			callback(State.FAILURE);
		}

		public static void Restore(System.Action<State> callback) {
			callback(State.FAILURE);
		}
	}
}
