/*
 * Reports OFFLINE only when Unity finds no network reachable; any connection counts as ONLINE.
 */
namespace Telretor.Platform {

	using UnityEngine;

	public static class Internet {

		public enum Type {
			OFFLINE,
			ONLINE
		}

		public static Type Status() {
			return Application.internetReachability == NetworkReachability.NotReachable ? Type.OFFLINE : Type.ONLINE;
		}
	}
}
