/*
 * Declares the event, reward and counter kinds used by game analytics, and sends every event to
 * the Unity log. Each nested Send or event method passes a group name and its arguments to
 * Tracker.Log, which prints them as one line. TrackAppsFlyer logs directly, and TrackCounter keeps
 * running counts in Storage, saving after every change.
 */
namespace Telretor.Platform {

	using UnityEngine;

	public enum AdsEvent {
		fullads_enter,
		fullads_retry,
		fullads_load,
		fullads_load_failed,
		fullads_show,
		fullads_finish,
		fullads_click,
		videoads_enter,
		videoads_retry,
		videoads_show,
		videoads_click,
		videoads_finish,
		videoads_show_failed,
		bannerads_click,
		bannerads_show
	}

	public enum FireEvent {
		TUTORIAL_START,
		TUTORIAL_COMPLETE
	}

	public enum SongFireEvent {
		Started
	}

	public enum CurrencyIncomeType {
		LEVEL,
		AD,
		AD_VIDEO,
		IAP,
		FREE_CURRENCY,
		WHEEL
	}

	public enum ItemEvent {
		SOCIAL,
		VIDEO,
		CURRENCY,
		RANDOM
	}

	public enum RewardType {
		NONE,
		BALL,
		SONG,
		PLATE,
		RANDOM,
		COINS,
		POINTS,
		Revive
	}

	/// <summary>
	/// Member names become Storage keys in TrackCounter and text in the log, so they are kept
	/// exactly as written.
	/// </summary>
	public enum CountType {
		pro_bad_click,
		pro_bad_imp,
		pro_fad_imp,
		pro_fad_finish,
		pro_fad_click,
		pro_rad_imp,
		pro_rad_click,
		pro_rad_finish,
		PlayStarted,
		LEVEL,
		CATEGORY_SONGS,
		UNLOCK_SONG,
		SONG_WON
	}

	/// <summary>
	/// Analytics: every event is written to the log, one line each.
	/// </summary>
	public static class Tracker {

		/// <summary>
		/// Arguments are joined with a comma and space, with enums shown by their member names. For
		/// example, AdsEvents.Send(AdsEvent.fullads_show) logs "Tracker.AdsEvents: fullads_show, "
		/// because the empty default extra still adds a separator.
		/// </summary>
		public static void Log(string group, params object[] values) {
			Debug.Log("Tracker." + group + ": " + string.Join(", ", values));
		}

		public static class AdsEvents {
			public static void Send(AdsEvent e, string extra = "") {
				Log("AdsEvents", e, extra);
			}
		}

		public static class SongEvents {
			public static void Send(SongFireEvent e, string id, string file, string category, string extra) {
				Log("SongEvents", e, id, file, category, extra);
			}

			public static void SongResult(string id, string file, string unlockType, string time, string score, string currency) {
				Log("SongEvents.SongResult", id, file, unlockType, time, score, currency);
			}

			public static void SongFail(string id, string file, string unlockType, string time, string reason, string extra, string score) {
				Log("SongEvents.SongFail", id, file, unlockType, time, reason, extra, score);
			}
		}

		public static class LevelEvents {
			public static void Send(int level) {
				Log("LevelEvents", level);
			}
		}

		public static class Events {
			public static void Send(FireEvent e, string extra) {
				Log("Events", e, extra);
			}
		}

		public static class CurrencyIncome {
			public static void Send(CurrencyIncomeType type, int amount) {
				Log("CurrencyIncome", type, amount);
			}
		}

		public static class ItemEvents {
			public static void ItemUsage(string name, string type, string index) {
				Log("ItemEvents.ItemUsage", name, type, index);
			}

			/// <summary>
			/// price is logged as 0 when left out.
			/// </summary>
			public static void ItemBuy(ItemEvent e, string name, string type, string index, int price = 0) {
				Log("ItemEvents.ItemBuy", e, name, type, index, price);
			}
		}

		public static class IapEvents {
			public static void IapImpression() {
				Log("IapEvents.IapImpression");
			}
		}
	}

	/// <summary>
	/// Install attribution events, written to the log.
	/// </summary>
	public static class TrackAppsFlyer {

		public static class Events {
			public static void AdView() {
				Debug.Log("TrackAppsFlyer.Events: AdView");
			}
		}
	}

	/// <summary>
	/// Counts kept in Storage under "counter.&lt;type&gt;".
	/// </summary>
	public static class TrackCounter {

		/// <summary>
		/// Reads the stored count, adds one and writes it back through UpdateCounter, so each
		/// increment also saves Storage.
		/// </summary>
		public static void OnCounter(CountType type) {
			UpdateCounter(type, GetCounter(type) + 1);
		}

		/// <summary>
		/// The key uses the enum member name, for example counter.LEVEL, so renaming a CountType
		/// member starts a new count under a new key.
		/// </summary>
		public static void UpdateCounter(CountType type, int value) {
			Storage.SetInt("counter." + type, value);
			Storage.Save();
		}

		public static int GetCounter(CountType type) {
			return Storage.GetInt("counter." + type);
		}
	}
}
