namespace Telretor.Platform {

	using UnityEngine;

	/// <summary>
	/// The share sheet: what would be shared is written to the log.
	/// </summary>
	public static class Share {

		public enum State {
			SUCCESS,
			FAILURE
		}

		public enum Service {
			NONE
		}

		public static void Picture(string text, System.Action<State, Service> callback) {
			Debug.Log("Share: " + text);
			callback(State.SUCCESS, Service.NONE);
		}
	}
}
