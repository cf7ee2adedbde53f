/*
 * Static ad controller that decides at menu, game and finish points which ad formats to fetch,
 * show or hide, and turns IronSource SDK events back into caller callbacks. OnMenu, OnGame and
 * OnFinish read Telretor.Settings and call Show, Fetch and Hide. Those dispatch by Ad.Type to
 * per-format private methods and are gated by the persisted enabled state and, for Show, by
 * internet status. Callbacks given to Show are parked in the static actions and proccess structs.
 * The On…Success and On…Error handlers call them once and then clear them. Connect must run first:
 * it resets the counters, initialises the SDK and subscribes those handlers.
 */
namespace Telretor.Platform {

	using DG.Tweening;

	using UnityEngine;

	/// <summary>
	/// All members are static, so counters, callbacks and state are shared by every caller for the
	/// whole run.
	/// </summary>
	public class Ad {

		/// <summary>
		/// Selects the format for Show, Hide, Fetch, Available and Display. NONE matches no case,
		/// so Show, Hide and Fetch do nothing and Available and Display return false.
		/// </summary>
		public enum Type {
			NONE,
			MEDIATIONS,
			PROMOTION,
			SQUARE,
			BANNER,
			INTERSTITIAL,
			INCENTIVIZED,
			VIDEO
		}

		/// <summary>
		/// Persisted as an int under "states.ad". DISABLE silences most formats, but Show and Fetch
		/// still let INCENTIVIZED through.
		/// </summary>
		public enum State {
			ENABLE,
			DISABLE
		}

		/// <summary>
		/// Within this class only DISPLAY triggers any behaviour; NONE and CUSTOM fall through
		/// every switch.
		/// </summary>
		public enum DisplaySettings {
			NONE,
			DISPLAY,
			CUSTOM
		}

		/// <summary>
		/// STATIC shows the banner from OnMenu, STATIC_GAME from OnGame and STATIC_FINISH from
		/// OnFinish. STATIC_TUTORIAL and DYNAMIC have no case in this class.
		/// </summary>
		public enum BannerDisplaySettings {
			NONE,
			STATIC,
			STATIC_GAME,
			STATIC_FINISH,
			STATIC_TUTORIAL,
			DYNAMIC
		}

		/// <summary>
		/// STATIC and DYNAMIC both let OnFinish attempt an interstitial. DYNAMIC additionally
		/// resets the finished-game count after a rewarded video in OnIncentivizedSuccess.
		/// </summary>
		public enum InterstitialDisplaySettings {
			NONE,
			STATIC,
			DYNAMIC
		}

		/// <summary>
		/// FETCH_STATIC shows only an ad that is already loaded. FETCH_DYNAMIC calls the show path
		/// anyway and polls for readiness there. NONE makes OnFinish report false without trying.
		/// </summary>
		public enum FetchSettings {
			NONE,
			FETCH_STATIC,
			FETCH_DYNAMIC
		}

		/// <summary>
		/// Unity-serializable groups of per-format settings; the Range attributes bound the values
		/// the inspector accepts, e.g. frequency from 1 to 10.
		/// </summary>
		[System.Serializable]
		public struct Settings {
			public InterstitialSettings interstitial;

			public IncentivizedSettings incentivized;

			public VideoSettings video;

			public BannerSettings banner;

			public PromotionSettings promotion;

			public SquareSettings square;
		}

		[System.Serializable]
		public struct PromotionSettings {
			public DisplaySettings display;
		}

		[System.Serializable]
		public struct SquareSettings {
			public DisplaySettings display;
			[Range(1, 10)] public int frequency;
		}

		[System.Serializable]
		public struct BannerSettings {
			public BannerDisplaySettings display;
		}

		[System.Serializable]
		public struct InterstitialSettings {
			public InterstitialDisplaySettings display;

			public FetchSettings fetch;

			[Range(1, 10)] public int frequency;

			[Range(10, 30)] public int delayBeforeFirst;

			[Range(10, 30)] public int delayInterval;

			[Range(5, 30)] public int delayLastRewardedVideo;
		}

		[System.Serializable]
		public struct IncentivizedSettings {
			public DisplaySettings display;
			public FetchSettings fetch;
		}

		[System.Serializable]
		public struct VideoSettings {
			public DisplaySettings display;
			public FetchSettings fetch;
		}

		/// <summary>
		/// interstitial counts finished games since the last interstitial attempt. banner counts
		/// ShowBanner calls, and any non-zero value stops the game-flow hooks from loading another
		/// banner. square counts finished games toward the square frequency. The two times are
		/// Time.unscaledTime stamps and are set to -1 by Connect.
		/// </summary>
		public struct Counters {
			public int interstitial;
			public int banner;
			public int square;                 
            public float lastInterstitialTime;
            public float lastRewardedVideoTime;
		}

		/// <summary>
		/// One-shot result callbacks: each is invoked with true on success or false on error, then
		/// set to null, so a later SDK event for the same format does not call it again.
		/// </summary>
		public struct Actions {
			public System.Action<bool> banner;
			public System.Action<bool> interstitial;
			public System.Action<bool> incentivized;
			public System.Action<bool> promotion;
		}

		/// <summary>
		/// Progress callbacks. For FETCH_DYNAMIC they receive true when the show path begins
		/// waiting, and they receive false when the matching success or error handler finishes.
		/// </summary>
		public struct Proccess {
			public System.Action<bool> banner;
			public System.Action<bool> interstitial;
			public System.Action<bool> incentivized;
			public System.Action<bool> promotion;
		}

		/// <summary>
		/// Read once when the class initialises; Enable and Disable change it and write it back
		/// through Save.
		/// </summary>
		public static State state = (State)Storage.GetInt("states.ad");

		public static Counters counters;

		public static Proccess proccess;

		public static Actions actions;

		/// <summary>
		/// Only read here, as the label attached to rewarded-video tracking events.
		/// </summary>
		public static RewardType rewardType;

		/// <summary>
		/// Promotion is fetched and then shown in the same call. The banner is requested only while
		/// counters.banner is 0, so repeated menu visits do not reload it.
		/// </summary>
		public static void OnMenu(System.Action<bool> action = null, System.Action<bool> process = null) {
			switch (Telretor.Settings.GetPromotionDisplay()) {
				case DisplaySettings.DISPLAY:
					Fetch(Ad.Type.PROMOTION);
					Show(Ad.Type.PROMOTION);
					break;
			}

			switch (Telretor.Settings.GetBannerDisplay()) {
				case BannerDisplaySettings.STATIC:
					if (Ad.counters.banner == 0) Show(Ad.Type.BANNER);
					break;
			}
		}

		/// <summary>
		/// Leaving the menu hides the promotion. For STATIC_GAME the banner is requested once,
		/// using the same zero-counter guard as OnMenu.
		/// </summary>
		public static void OnGame(System.Action<bool> action = null, System.Action<bool> process = null) {
			switch (Telretor.Settings.GetPromotionDisplay()) {
				case DisplaySettings.DISPLAY:
					Hide(Ad.Type.PROMOTION);
					break;
			}

			switch (Telretor.Settings.GetBannerDisplay()) {
				case BannerDisplaySettings.STATIC_GAME:
					if (Ad.counters.banner == 0) Show(Ad.Type.BANNER);
					break;
			}
		}

		/// <summary>
		/// Counts one finished game, then handles square, banner and interstitial in that order. On
		/// every path that does not attempt an interstitial show, action is called with false at
		/// once, so callers always get an answer.
		/// </summary>
		public static void OnFinish(System.Action<bool> action = null, System.Action<bool> process = null) {
			Ad.counters.interstitial += 1;
			Ad.counters.square += 1;

            switch (Telretor.Settings.GetPromotionDisplay()) {
				case DisplaySettings.DISPLAY:
					break;
			}

			switch (Telretor.Settings.GetSquareDisplay()) {
				case DisplaySettings.DISPLAY:
					// Prefetches one game early. With frequency 3, the second finish makes the
					// count 2 and fetches. The third finish makes it 3 and, if the ad is
					// available, resets the count and shows it. If the ad is not available, the
					// count keeps rising and the next finish tries again.
					if (Ad.counters.square == Telretor.Settings.GetSquareFrequency() - 1) Fetch(Ad.Type.SQUARE);
					if (Ad.counters.square >= Telretor.Settings.GetSquareFrequency() && Available(Ad.Type.SQUARE)) {
						Ad.counters.square = 0;
						Show(Ad.Type.SQUARE, 3, 8.4);
					}
					break;
			}

			switch (Telretor.Settings.GetBannerDisplay()) {
				case BannerDisplaySettings.STATIC_FINISH:
					if (Ad.counters.banner == 0) Show(Ad.Type.BANNER);
					break;
			}

			// With ads disabled no interstitial is considered, but action still gets false.
			if (state == State.ENABLE) {
				switch (Telretor.Settings.GetInterstitialDisplay()) {
					case InterstitialDisplaySettings.NONE:
						if (action != null) action(false);
						break;
					case InterstitialDisplaySettings.DYNAMIC:
					case InterstitialDisplaySettings.STATIC:
						// Time and game-count rules are checked before any fetch mode is looked
						// at.
						if (AreInterstitialConditionsMet()) {
							switch (Telretor.Settings.GetInterstitialFetch()) {
								case FetchSettings.NONE:
									if (action != null) action(false);
									break;
								case FetchSettings.FETCH_STATIC:
									// The count is reset before availability is checked, so a
									// missed interstitial still restarts the game count. With
									// frequency 3 and the ad not loaded at game 3, the next
									// game-count chance is game 6.
									Ad.counters.interstitial = 0;
									if (Available(Ad.Type.INTERSTITIAL)) Show(Ad.Type.INTERSTITIAL, action, process);
									else {
										// Nothing is loaded yet, so a load is started for a later
										// finish and the caller is told now that nothing was
										// shown.
										Fetch(Ad.Type.INTERSTITIAL);
										if (action != null) action(false);
									}
									break;
								case FetchSettings.FETCH_DYNAMIC:
									Ad.counters.interstitial = 0;
									// Readiness is not checked here, because ShowInterstitial
									// polls for the ad in this mode.
									Show(Ad.Type.INTERSTITIAL, action, process);
									break;
							}
						} else {
							if (action != null) action(false);
						}
						break;
				}
			} else if (action != null) action(false);
		}

		/// <summary>
		/// Called from outside the class; it follows the same invoke-once-then-clear pattern as the
		/// private handlers.
		/// </summary>
		public static void OnPromotionSuccess() {
			if (actions.promotion != null) {
				actions.promotion(true);
				actions.promotion = null;
			}
		}

		public static void OnPromotionError() {
			if (actions.promotion != null) {
				actions.promotion(false);
				actions.promotion = null;
			}
		}

		private static void OnBannerSuccess() {
			if (actions.banner != null) {
				actions.banner(true);
				actions.banner = null;
			}
		}

		private static void OnBannerError() {
			if (actions.banner != null) {
				actions.banner(false);
				actions.banner = null;
			}
		}

		/// <summary>
		/// Under DYNAMIC interstitial display, a completed rewarded video restarts the
		/// finished-game count, which delays the next interstitial. It then requests a new rewarded
		/// ad when its fetch mode is FETCH_STATIC. The result callback gets true before the
		/// progress callback gets false.
		/// </summary>
		private static void OnIncentivizedSuccess() {
			switch (Telretor.Settings.GetInterstitialDisplay()) {
				case InterstitialDisplaySettings.DYNAMIC:
					Ad.counters.interstitial = 0;
					break;
			}

			switch (Telretor.Settings.GetIncentivizedDisplay()) {
				case DisplaySettings.DISPLAY:

					switch (Telretor.Settings.GetIncentivizedFetch()) {
						case FetchSettings.FETCH_STATIC:
							Fetch(Ad.Type.INCENTIVIZED);
							break;
					}
					break;
			}

			if (actions.incentivized != null) {
				actions.incentivized(true);
				actions.incentivized = null;
			}

			if (proccess.incentivized != null) {
				proccess.incentivized(false);
				proccess.incentivized = null;
			}
		}

		/// <summary>
		/// Also wired to the rewarded-video close event. If the rewarded event fires first, the
		/// callbacks are already cleared and the close reports nothing; if the video is closed
		/// without a reward, the caller gets false.
		/// </summary>
		private static void OnIncentivizedError() {
			if (actions.incentivized != null) {
				actions.incentivized(false);
				actions.incentivized = null;
			}

			if (proccess.incentivized != null) {
				proccess.incentivized(false);
				proccess.incentivized = null;
			}
		}

		/// <summary>
		/// In both fetch modes a successful interstitial triggers loading of the next one, so the
		/// next OnFinish can find one ready.
		/// </summary>
		private static void OnInterstitialSuccess() {
			switch (Telretor.Settings.GetInterstitialDisplay()) {
				case InterstitialDisplaySettings.DYNAMIC:
				case InterstitialDisplaySettings.STATIC:
					switch (Telretor.Settings.GetInterstitialFetch()) {
						case FetchSettings.FETCH_STATIC:
						case FetchSettings.FETCH_DYNAMIC:
							Fetch(Ad.Type.INTERSTITIAL);
							break;
					}
					break;
			}

			if (actions.interstitial != null) {
				actions.interstitial(true);
				actions.interstitial = null;
			}

			if (proccess.interstitial != null) {
				proccess.interstitial(false);
				proccess.interstitial = null;
			}
		}

		private static void OnInterstitialError() {
			if (actions.interstitial != null) {
				actions.interstitial(false);
				actions.interstitial = null;
			}

			if (proccess.interstitial != null) {
				proccess.interstitial(false);
				proccess.interstitial = null;
			}
		}

		/// <summary>
		/// Setting timeScale to 0 freezes scaled time only. The interstitial timing rules use
		/// Time.unscaledTime, which keeps counting. Audio sources are paused only when audio is
		/// true.
		/// </summary>
		private static void OnPause(bool audio = false) {
			Time.timeScale = 0;
			if (audio) foreach (AudioSource source in Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[]) source.Pause();
		}

		/// <summary>
		/// Always restores timeScale to 1. Audio sources are unpaused only when audio is true and
		/// music is enabled, so with music disabled they stay paused.
		/// </summary>
		private static void OnResume(bool audio = false) {
			Time.timeScale = 1;
            if (audio) {
				if (Telretor.Audio.Music.state == Telretor.Audio.Music.State.ENABLE) {
					foreach(AudioSource source in Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[]) source.UnPause();
				}
			}
		}

        /// <summary>
        /// Builds a readable summary of the three interstitial thresholds taken from settings.
        /// </summary>
        public static string ToString()
        {
            return 
                "Interstitial display conditions = " +
                Telretor.Settings.GetInterstitialBeforeFirst() + "s before the first interstitial, " +
                Telretor.Settings.GetInterstitialInterval() + "s OR " +
                Telretor.Settings.GetInterstitialFrequency() + " max games between two interstitial ads.";
        }

        /// <summary>
        /// Returns three lines of progress against the thresholds. Before any interstitial or
        /// rewarded ad, the stored time is -1, so the elapsed figure reads unscaledTime + 1.
        /// </summary>
        public static string[] GetCounterString()
        {
            return new string[] { 
                "Time since last interstitial ad : " + (Time.unscaledTime - counters.lastInterstitialTime) + "s / " + Telretor.Settings.GetInterstitialInterval() + "s",
                " Time since last rewarded video ad : " + (Time.unscaledTime - counters.lastRewardedVideoTime) + "s / " +  Telretor.Settings.GetInterstitialLastRewardedVideo() + "s", 
                "Games played since last interstitial ad : " + counters.interstitial + " / " + Telretor.Settings.GetInterstitialFrequency() 
            };
        }

        /// <summary>
        /// With remote parameter "ab_fs_new_logic" equal to 1, the time rules apply. Until the
        /// persisted flag "Interstitial.FirstAppLaunch" is set, only the before-first delay is
        /// checked, and it decides the result directly. After that, both the interval since the
        /// last interstitial and the delay since the last rewarded video must have passed. For
        /// example, with interval 30, a last interstitial 20s ago fails that test, and the game
        /// count decides instead.
        /// </summary>
        private static bool AreInterstitialConditionsMet()
        {
            if (Firebase.Parameters.GetInt("ab_fs_new_logic", 0) == 1)
            {
                if (!Storage.GetBool("Interstitial.FirstAppLaunch"))
                {
                    if (Time.unscaledTime < Telretor.Settings.GetInterstitialBeforeFirst())
                    {
                        if (!Telretor.Settings.IsApplicationLogsDisabled())
                            Debug.Log("Not showing interstitial (only played " + Time.unscaledTime + "s / " + Telretor.Settings.GetInterstitialBeforeFirst() + "s before first interstitial).");
                        return false;
                    }
                    else
                    {
                        if (!Telretor.Settings.IsApplicationLogsDisabled())
                            Debug.Log("Showing first interstitial after " + Time.unscaledTime + "s / " + Telretor.Settings.GetInterstitialBeforeFirst() + "s");
                        return true;
                    }
                }
                else {
                    if (!Telretor.Settings.IsApplicationLogsDisabled())
                    {
                        Debug.Log("Time since last interstitial ad : " + (Time.unscaledTime - counters.lastInterstitialTime) + "s / " + Telretor.Settings.GetInterstitialInterval() + "s");
                        Debug.Log("Time since last rewarded video ad : " + (Time.unscaledTime - counters.lastRewardedVideoTime) + "s / " + Telretor.Settings.GetInterstitialLastRewardedVideo() + "s");
                        Debug.Log("Games played since last interstitial ad : " + counters.interstitial + " / " + Telretor.Settings.GetInterstitialFrequency());
                    }

                    if (Time.unscaledTime - counters.lastInterstitialTime >= Telretor.Settings.GetInterstitialInterval() && Time.unscaledTime - counters.lastRewardedVideoTime >= Telretor.Settings.GetInterstitialLastRewardedVideo()) return true;
                }
            }

            // Fallback used by both logics: enough finished games alone allow an interstitial,
            // e.g. counter 3 with frequency 3.
            if (counters.interstitial >= Telretor.Settings.GetInterstitialFrequency()) return true;
            return false;
        }

		/// <summary>
		/// Resets the interstitial and banner counters but leaves the square counter as it was.
		/// Timestamps of -1 make the time rules pass once unscaledTime reaches the threshold minus
		/// one, e.g. an interval of 20 passes at 19s.
		/// </summary>
		public static void Connect() {
			Ad.counters.interstitial = 0;
			Ad.counters.banner = 0;
            Ad.counters.lastInterstitialTime = -1;
            Ad.counters.lastRewardedVideoTime = -1;

			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:

					// The advertiser id from the SDK is reused as the SDK user id below.
					var advertisingID = IronSource.Agent.getAdvertiserId();
					if (!Telretor.Settings.IsApplicationLogsDisabled())
					{
						Debug.Log("IronSource.Agent.getAdvertiserId : " + advertisingID);
						Debug.Log("unity version" + IronSource.unityVersion());
						// Integration validation runs only when application logs are enabled.
						IronSource.Agent.validateIntegration();
					}

					IronSource.Agent.setUserId(advertisingID);

					IronSourceSegment segment = new IronSourceSegment();
					// Initialises the SDK with the app key from settings for the banner, rewarded
					// video and interstitial units.
					IronSource.Agent.init(Telretor.Settings.GetIronID(), IronSourceAdUnits.BANNER, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);

					// Handlers are attached with +=, so every Connect call adds one more
					// subscription of each.
					IronSourceEvents.onBannerAdClickedEvent += () => {
						Tracker.AdsEvents.Send(AdsEvent.bannerads_click);
						TrackCounter.OnCounter(CountType.pro_bad_click);
                        TrackAppsFlyer.Events.AdView();
					};
					IronSourceEvents.onBannerAdLoadedEvent += () => {
						OnBannerSuccess();
						Tracker.AdsEvents.Send(AdsEvent.bannerads_show);
						TrackCounter.OnCounter(CountType.pro_bad_imp);
					};
					// Clearing the banner counter lets the next OnMenu, OnGame or OnFinish request
					// the banner again.
					IronSourceEvents.onBannerAdLoadFailedEvent += (IronSourceError error) => {
						OnBannerError();
						Ad.counters.banner = 0;
						if (!Telretor.Settings.IsApplicationLogsDisabled()) Debug.Log("onBannerAdLoadFailedEvent : " + error.getDescription());
					};
					IronSourceEvents.onInterstitialAdReadyEvent += () => {
					};
					// A failed load resumes the game and reports false. The FETCH_DYNAMIC timeout
					// that may follow then finds no callback to call.
					IronSourceEvents.onInterstitialAdLoadFailedEvent += (IronSourceError error) => {
						OnResume();
						OnInterstitialError();
						Tracker.AdsEvents.Send(AdsEvent.fullads_load_failed);
						if (!Telretor.Settings.IsApplicationLogsDisabled()) Debug.Log("onInterstitialAdLoadFailedEvent : " + error.getDescription());
					};
					// Success is reported before the game is paused. Setting the persisted flag
					// moves AreInterstitialConditionsMet permanently past its before-first branch.
					IronSourceEvents.onInterstitialAdShowSucceededEvent += () => {
						OnInterstitialSuccess();
						OnPause();
						Tracker.AdsEvents.Send(AdsEvent.fullads_show);
						TrackCounter.OnCounter(CountType.pro_fad_imp);
                        counters.lastInterstitialTime = Time.unscaledTime;
                        Storage.SetBool("Interstitial.FirstAppLaunch", true);
                        Storage.Save();
                        TrackAppsFlyer.Events.AdView();
					};
					// If this follows a show-succeeded event, the callbacks are already cleared,
					// so the repeated success call mainly starts another interstitial load.
					IronSourceEvents.onInterstitialAdRewardedEvent += () => {
						Tracker.AdsEvents.Send(AdsEvent.fullads_finish);
						TrackCounter.OnCounter(CountType.pro_fad_finish);
                        counters.lastInterstitialTime = Time.unscaledTime;
						OnResume();
						OnInterstitialSuccess();
					};
					IronSourceEvents.onInterstitialAdShowFailedEvent += (IronSourceError error) => {
						OnResume();
						OnInterstitialError();
						if (!Telretor.Settings.IsApplicationLogsDisabled()) Debug.Log("onInterstitialAdShowFailedEvent : " + error.getDescription());
					};
					IronSourceEvents.onInterstitialAdClickedEvent += () => {
						Tracker.AdsEvents.Send(AdsEvent.fullads_click);
						TrackCounter.OnCounter(CountType.pro_fad_click);
                        // A click restarts the interval timer just as a show does.
                        counters.lastInterstitialTime = Time.unscaledTime;
					};
					// Opening pauses the game and all audio; closing resumes both and stamps the
					// time, so the interval is measured from the close.
					IronSourceEvents.onInterstitialAdOpenedEvent += () => {
						OnPause(true);
					};
					IronSourceEvents.onInterstitialAdClosedEvent += () => {
						OnResume(true);
                        counters.lastInterstitialTime = Time.unscaledTime;
					};
					// Rewarded videos pause audio as well as time, and the tracking event carries
					// rewardType.
					IronSourceEvents.onRewardedVideoAdOpenedEvent += () => {
						OnPause(true);
						Tracker.AdsEvents.Send(AdsEvent.videoads_show, rewardType.ToString());
						TrackCounter.OnCounter(CountType.pro_rad_imp);
					};
					IronSourceEvents.onRewardedVideoAdClosedEvent += () => {
						OnResume(true);
						OnIncentivizedError();
					};
					IronSourceEvents.onRewardedVideoAdClickedEvent += (IronSourcePlacement e) => {
						Tracker.AdsEvents.Send(AdsEvent.videoads_click, rewardType.ToString());
						TrackCounter.OnCounter(CountType.pro_rad_click);
					};
					IronSourceEvents.onRewardedVideoAdStartedEvent += () => {

					};
					IronSourceEvents.onRewardedVideoAdEndedEvent += () => {
						OnResume();
					};
					// Resumes time only, since audio is resumed on close. It stamps the
					// rewarded-video time used by the interstitial delay rule, then reports
					// success.
					IronSourceEvents.onRewardedVideoAdRewardedEvent += (IronSourcePlacement e) => {
						OnResume();
                        TrackAppsFlyer.Events.AdView();
						Tracker.AdsEvents.Send(AdsEvent.videoads_finish, rewardType.ToString());
						TrackCounter.OnCounter(CountType.pro_rad_finish);
                        counters.lastRewardedVideoTime = Time.unscaledTime;
						OnIncentivizedSuccess();
					};
					IronSourceEvents.onRewardedVideoAdShowFailedEvent += (IronSourceError error) => {
						OnResume();
						OnIncentivizedError();
						Tracker.AdsEvents.Send(AdsEvent.videoads_show_failed);
					};

					break;
			}

			// Runs the success handlers once after setup. Any callback still pending would be
			// invoked with true. They also apply their settings side effects, such as starting the
			// first interstitial load when interstitial display and fetch are enabled.
			OnInterstitialSuccess();
			OnIncentivizedSuccess();
			OnBannerSuccess();

			switch (Telretor.Settings.GetVideoDisplay()) {
				case DisplaySettings.DISPLAY:
					switch (Telretor.Settings.GetVideoFetch()) {
						case FetchSettings.FETCH_STATIC:
							Fetch(Ad.Type.VIDEO);
							break;
					}
					break;
			}
		}

		public static void Enable() {
			state = State.ENABLE;
			Save();
		}

		/// <summary>
		/// The banner is hidden before the state changes. Rewarded videos keep working because Show
		/// and Fetch do not gate INCENTIVIZED on state.
		/// </summary>
		public static void Disable() {
			Hide(Ad.Type.BANNER);
			state = State.DISABLE;
			Save();
		}

		/// <summary>
		/// Writes the state under the same key that the static initialiser reads.
		/// </summary>
		protected static void Save() {
			Storage.SetInt("states.ad", (int)state);
			Storage.Save();
		}

		/// <summary>
		/// When offline, action gets false at once and process is never called. When online but
		/// disabled, the gated formats return without calling either callback.
		/// </summary>
		public static void Show(Ad.Type type, System.Action<bool> action = null, System.Action<bool> process = null) {
			if (Internet.Status() != Internet.Type.OFFLINE) {
				switch (type) {
					case Ad.Type.MEDIATIONS:
						ShowMediations();
						break;
					case Ad.Type.PROMOTION:
						if (state == State.ENABLE) ShowPromotion(action);
						break;
					case Ad.Type.SQUARE:
						if (state == State.ENABLE) ShowSquare();
						break;
					case Ad.Type.BANNER:
						if (state == State.ENABLE) ShowBanner(action);
						break;
					case Ad.Type.INTERSTITIAL:
						if (state == State.ENABLE) ShowInterstitial(action, process);
						break;
					case Ad.Type.INCENTIVIZED:
						ShowIncentivized(action, process);
						break;
					case Ad.Type.VIDEO:
						if (state == State.ENABLE) ShowVideo(action, process);
						break;
				}
			} else {
				if (action != null) action(false);
			}
		}

		/// <summary>
		/// Positioned variant used for squares. Unlike the other overload, it does not check
		/// internet status.
		/// </summary>
		public static void Show(Ad.Type type, double x, double y) {
			switch (type) {
				case Ad.Type.SQUARE:
					if (state == State.ENABLE) ShowSquare(x, y);
					break;
			}
		}

		/// <summary>
		/// Hiding ignores state and internet status, so it works after Disable.
		/// </summary>
		public static void Hide(Ad.Type type) {
			switch (type) {
				case Ad.Type.MEDIATIONS:
					HideMediations();
					break;
				case Ad.Type.PROMOTION:
					HidePromotion();
					break;
				case Ad.Type.SQUARE:
					HideSquare();
					break;
				case Ad.Type.BANNER:
					HideBanner();
					break;
				case Ad.Type.INTERSTITIAL:
					HideInterstitial();
					break;
				case Ad.Type.INCENTIVIZED:
					HideIncentivized();
					break;
				case Ad.Type.VIDEO:
					HideVideo();
					break;
			}
		}

		public static void Fetch(Ad.Type type) {
			switch (type) {
				case Ad.Type.PROMOTION:
					if (state == State.ENABLE) FetchPromotion();
					break;
				case Ad.Type.SQUARE:
					if (state == State.ENABLE) FetchSquare();
					break;
				case Ad.Type.BANNER:
					if (state == State.ENABLE) FetchBanner();
					break;
				case Ad.Type.INTERSTITIAL:
					if (state == State.ENABLE) FetchInterstitial();
					break;
				case Ad.Type.INCENTIVIZED:
					FetchIncentivized();
					break;
				case Ad.Type.VIDEO:
					if (state == State.ENABLE) FetchVideo();
					break;
			}
		}

		/// <summary>
		/// MEDIATIONS always reports true; NONE and unknown values report false.
		/// </summary>
		public static bool Available(Ad.Type type) {
			switch (type) {
				case Ad.Type.MEDIATIONS:
					return true;
				case Ad.Type.PROMOTION:
					return IsPromotionAvailable();
				case Ad.Type.SQUARE:
					return IsSquareAvailable();
				case Ad.Type.BANNER:
					return IsBannerAvailable();
				case Ad.Type.INTERSTITIAL:
					return IsInterstitialAvailable();
				case Ad.Type.INCENTIVIZED:
					return IsIncentivizedAvailable();
				case Ad.Type.VIDEO:
					return IsVideoAvailable();
				default:
					return false;
			}
		}

		/// <summary>
		/// For SQUARE, true means the square counter is 0, e.g. just after OnFinish has shown one.
		/// For BANNER, it asks the SDK to display the banner and still returns false.
		/// </summary>
		public static bool Display(Ad.Type type) {
			switch (type) {
				case Ad.Type.MEDIATIONS:
					return false;
				case Ad.Type.PROMOTION:
					return false;
				case Ad.Type.SQUARE:
					return Ad.counters.square == 0;
				case Ad.Type.BANNER:
					DisplayBanner();
					return false;
				case Ad.Type.INTERSTITIAL:
					return false;
				case Ad.Type.INCENTIVIZED:
					return false;
				case Ad.Type.VIDEO:
					return false;
				default:
					return false;
			}
		}

		private static void ShowMediations() {

		}

		/// <summary>
		/// The callback is stored for the public OnPromotionSuccess and OnPromotionError to fire.
		/// </summary>
		private static void ShowPromotion(System.Action<bool> action) {
			Ad.actions.promotion = action;
			switch (Telretor.Settings.GetPublisher()) {
				case Telretor.Settings.Publisher.TELBETOR:
					break;
			}
		}

		private static void ShowSquare(double x = 0, double y = 0) {
			switch (Telretor.Settings.GetSquareDisplay()) {
				case DisplaySettings.DISPLAY:
					switch (Telretor.Settings.GetPublisher()) {
						case Telretor.Settings.Publisher.TELBETOR:
							break;
					}
					break;
			}
		}

		/// <summary>
		/// The counter is raised before loading, which blocks further game-flow banner requests
		/// until a load failure resets it. The loaded event then reports true through
		/// OnBannerSuccess.
		/// </summary>
		private static void ShowBanner(System.Action<bool> action) {
			Ad.counters.banner += 1;
			Ad.actions.banner = action;
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					IronSource.Agent.loadBanner(IronSourceBannerSize.SMART, IronSourceBannerPosition.BOTTOM);
					break;
			}
		}

		/// <summary>
		/// Callbacks are stored before anything can fire them. In FETCH_DYNAMIC mode, process gets
		/// true before polling starts. In FETCH_STATIC mode an ad that is not ready is not shown,
		/// and no callback is called here.
		/// </summary>
		private static void ShowInterstitial(System.Action<bool> action, System.Action<bool> process) {
			Ad.actions.interstitial = action;
			Ad.proccess.interstitial = process;

			Tracker.AdsEvents.Send(AdsEvent.fullads_enter);

			switch (Telretor.Settings.GetVendor()) {

				case Telretor.Settings.Vendor.IRON:

					switch (Telretor.Settings.GetInterstitialFetch()) {
						case FetchSettings.FETCH_DYNAMIC:
							if (Ad.proccess.interstitial != null) Ad.proccess.interstitial(true);
							break;
					}

					break;
			}
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					switch (Telretor.Settings.GetInterstitialFetch()) {
						case FetchSettings.FETCH_STATIC:
							if (Available(Ad.Type.INTERSTITIAL)) IronSource.Agent.showInterstitial();
							break;

						case FetchSettings.FETCH_DYNAMIC:

							// Two sequences named "telretor.ad.interstitial" are spawned together.
							// One waits 10 and then reports an error. The other waits 1, then
							// either shows a ready ad and stops the named tweens, or records a
							// retry and fetches again; it waits 1 more and restarts, up to 5
							// loops. If the timeout still runs after a successful show, the
							// success handler has already cleared the callbacks, so nothing is
							// reported twice.
							Telretor.Settings.GetController().Spawn(
							Telretor.Settings.GetController().Sequence(
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
								Tweener_Misc.Finish(Telretor.Settings.GetController(), () => {
									OnInterstitialError();
								}),
								Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
							),
							Telretor.Settings.GetController().Sequence(
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
								Tweener_Misc.Finish(Telretor.Settings.GetController(), () => {
									if (Available(Ad.Type.INTERSTITIAL)) {
										IronSource.Agent.showInterstitial();
										Telretor.Settings.GetController().StopTween("telretor.ad.interstitial");
									} else {
										Tracker.AdsEvents.Send(AdsEvent.fullads_retry);
										Fetch(Ad.Type.INTERSTITIAL);
									}
								}),
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
								Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
								Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
							));

							break;
					}
					break;
			}
		}

		/// <summary>
		/// Same flow as ShowInterstitial, for rewarded video. Show does not gate this format on
		/// state.
		/// </summary>
		private static void ShowIncentivized(System.Action<bool> action, System.Action<bool> process) {
			Ad.actions.incentivized = action;
			Ad.proccess.incentivized = process;

			Tracker.AdsEvents.Send(AdsEvent.videoads_enter);

			switch (Telretor.Settings.GetVendor()) {

				case Telretor.Settings.Vendor.IRON:

					switch (Telretor.Settings.GetIncentivizedFetch()) {
						case FetchSettings.FETCH_DYNAMIC:
							if (Ad.proccess.incentivized != null) Ad.proccess.incentivized(true);
							break;
					}

					break;
			}
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					switch (Telretor.Settings.GetIncentivizedFetch()) {

						case FetchSettings.FETCH_STATIC:
							if (Available(Ad.Type.INCENTIVIZED)) IronSource.Agent.showRewardedVideo();
							break;

						case FetchSettings.FETCH_DYNAMIC:

							Telretor.Settings.GetController().Spawn(
							Telretor.Settings.GetController().Sequence(
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
								Tweener_Misc.Finish(Telretor.Settings.GetController(), () => {
									// The timeout stops the polling sequence first, so no show can
									// start after false has been reported.
									Telretor.Settings.GetController().StopTween("telretor.ad.incentivized");
									OnIncentivizedError();
								}),
								Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
							),
							Telretor.Settings.GetController().Sequence(
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
								Tweener_Misc.Finish(Telretor.Settings.GetController(), () => {
									if (Available(Ad.Type.INCENTIVIZED)) {
										IronSource.Agent.showRewardedVideo();
										Telretor.Settings.GetController().StopTween("telretor.ad.incentivized");
									} else {
										Tracker.AdsEvents.Send(AdsEvent.videoads_retry);
										Fetch(Ad.Type.INCENTIVIZED);
									}
								}),
								Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
								Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
								Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
							));

							break;
					}
					break;
			}
		}

		private static void ShowVideo(System.Action<bool> action, System.Action<bool> process) {

		}
		private static void HideMediations() {

		}

		private static void HidePromotion() {
			switch (Telretor.Settings.GetPublisher()) {
				case Telretor.Settings.Publisher.TELBETOR:
					break;
			}
		}

		private static void HideSquare() {
			switch (Telretor.Settings.GetPublisher()) {
				case Telretor.Settings.Publisher.TELBETOR:
					break;
			}
		}

		/// <summary>
		/// The banner counter is not reset here, so game-flow hooks will not reload it.
		/// Display(BANNER) can show it again.
		/// </summary>
		private static void HideBanner() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					IronSource.Agent.hideBanner();
					break;
			}
		}

		private static void HideInterstitial() {
			Telretor.Settings.Vendor _vendor = Telretor.Settings.GetVendor();
		}

		private static void HideIncentivized() {
			Telretor.Settings.Vendor _vendor = Telretor.Settings.GetVendor();
		}

		private static void HideVideo() {
			Telretor.Settings.Vendor _vendor = Telretor.Settings.GetVendor();
		}

		private static void FetchPromotion() {
			switch (Telretor.Settings.GetPublisher()) {
				case Telretor.Settings.Publisher.TELBETOR:
					break;
			}
		}

		private static void FetchSquare() {
			switch (Telretor.Settings.GetPublisher()) {
				case Telretor.Settings.Publisher.TELBETOR:
					break;
			}
		}

		private static void FetchBanner() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					break;
			}
		}

		/// <summary>
		/// A tracking event is sent before the load request. The ready event handler is empty, so
		/// readiness is learned by polling isInterstitialReady.
		/// </summary>
		private static void FetchInterstitial() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					Tracker.AdsEvents.Send(AdsEvent.fullads_load);
					IronSource.Agent.loadInterstitial();
					break;
			}
		}

		private static void FetchIncentivized() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					break;
			}
		}

		private static void FetchVideo() {

		}

		private static bool IsPromotionAvailable() {
			return false;
		}

		private static bool IsSquareAvailable() {
			return false;
		}

		private static bool IsBannerAvailable() {
			return false;
		}

		private static bool IsInterstitialAvailable() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					return IronSource.Agent.isInterstitialReady();
			}
			return false;
		}

		/// <summary>
		/// Returns false unless rewarded display is DISPLAY. With any other value, the
		/// FETCH_DYNAMIC poll never shows an ad and ends in the timeout's false.
		/// </summary>
		private static bool IsIncentivizedAvailable() {
			switch (Telretor.Settings.GetIncentivizedDisplay()) {
				case DisplaySettings.DISPLAY:
					switch (Telretor.Settings.GetVendor()) {
						case Telretor.Settings.Vendor.IRON:
							return IronSource.Agent.isRewardedVideoAvailable();
					}
					break;
			}
			return false;
		}

		private static bool IsVideoAvailable() {
			return false;
		}

		/// <summary>
		/// Reached only through Display(BANNER).
		/// </summary>
		private static void DisplayBanner() {
			switch (Telretor.Settings.GetVendor()) {
				case Telretor.Settings.Vendor.IRON:
					IronSource.Agent.displayBanner();
					break;
			}
		}
	}
}
