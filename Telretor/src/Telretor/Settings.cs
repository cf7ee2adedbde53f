/*
 * Holds the application's settings, configured in the scene on one component, and exposes them
 * through static getters that read the instance whose Awake ran last. The static instance is
 * assigned only in Awake, so every getter needs that object to have awoken first. Before then
 * instance is null and any getter throws a NullReferenceException. The ad getters reach two levels
 * into the ad field and return each ad kind's display, fetch, frequency and delay values.
 */
using System;
using UnityEngine;
using Telretor.Platform;

namespace Telretor
{
  /// <summary>
  /// The application's settings, set in the scene on one object and read through the static getters.
  /// </summary>
  public class Settings : MonoBehaviour
  {
    public enum Vendor
    {
      IRON
    }

    public enum Publisher
    {
      TELBETOR
    }

    [Serializable]
    public class PurchaseItemData
    {
      public string priceString;
    }

    /// <summary>
    /// Written by Awake and read by every static getter; a second Settings object replaces the
    /// first when it awakes.
    /// </summary>
    protected static Settings instance;

    [Header("Application settings")]
    public Vendor             vendor;
    public Publisher          publisher;
    public string             ironID;
    public string             songConfig;
    public float              designResolutionWidth;
    public string             storeLink;
    public bool               applicationLogsDisabled;
    public Node               controller;
    /// <summary>
    /// The getter returns this same array reference, so changes made through its result reach these
    /// settings.
    /// </summary>
    public PurchaseItemData[] purchaseItemDataAndroid;

    [Header("Ad settings")]
    public Ad.Settings        ad;

    /// <summary>
    /// An override in a subclass still has to run this assignment, or every static getter keeps
    /// reading the previous or null instance.
    /// </summary>
    protected virtual void Awake() {
      instance = this;
    }

    public static Vendor GetVendor() { return instance.vendor; }
    public static Publisher GetPublisher() { return instance.publisher; }
    public static string GetIronID() { return instance.ironID; }
    public static string GetSongConfig() { return instance.songConfig; }
    public static float GetDesignResolutionWidth() { return instance.designResolutionWidth; }
    public static string GetStoreLink() { return instance.storeLink; }
    public static bool IsApplicationLogsDisabled() { return instance.applicationLogsDisabled; }
    public static Node GetController() { return instance.controller; }
    public static PurchaseItemData[] GetPurchaseItemDataAndroid() { return instance.purchaseItemDataAndroid; }

    public static Ad.DisplaySettings GetPromotionDisplay() { return instance.ad.promotion.display; }
    public static Ad.BannerDisplaySettings GetBannerDisplay() { return instance.ad.banner.display; }
    public static Ad.DisplaySettings GetSquareDisplay() { return instance.ad.square.display; }
    /// <summary>
    /// Of the ad kinds here, only square and interstitial expose a frequency, and only interstitial
    /// exposes delay values.
    /// </summary>
    public static int GetSquareFrequency() { return instance.ad.square.frequency; }
    public static Ad.InterstitialDisplaySettings GetInterstitialDisplay() { return instance.ad.interstitial.display; }
    public static Ad.FetchSettings GetInterstitialFetch() { return instance.ad.interstitial.fetch; }
    public static int GetInterstitialFrequency() { return instance.ad.interstitial.frequency; }
    public static int GetInterstitialBeforeFirst() { return instance.ad.interstitial.delayBeforeFirst; }
    public static int GetInterstitialInterval() { return instance.ad.interstitial.delayInterval; }
    public static int GetInterstitialLastRewardedVideo() { return instance.ad.interstitial.delayLastRewardedVideo; }
    public static Ad.DisplaySettings GetIncentivizedDisplay() { return instance.ad.incentivized.display; }
    public static Ad.FetchSettings GetIncentivizedFetch() { return instance.ad.incentivized.fetch; }
    public static Ad.DisplaySettings GetVideoDisplay() { return instance.ad.video.display; }
    public static Ad.FetchSettings GetVideoFetch() { return instance.ad.video.fetch; }
  }
}
