// Plain stand-ins for the ad and analytics plugins (Google Mobile Ads, Unity Ads, Facebook,
// Google Analytics): they log what they are asked to show or send, and nothing is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("MobileAds.Initialize " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Loading finishes at once here, so IsLoaded is true right after LoadAd. The Google
            // Mobile Ads plugin loads over the network and may fail.
            loaded = true;
            Debug.Log("InterstitialAd.LoadAd " + adUnitId);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("InterstitialAd.Show " + adUnitId);
        }

        public void Destroy() { loaded = false; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Advertisement.Initialize " + gameId);
        }

        public static bool IsReady(string placementId = null) { return initialized; }

        public static void Show(string placementId = null)
        {
            Debug.Log("Advertisement.Show " + (placementId ?? "video"));
        }
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub; the Facebook SDK reports the real signed-in state.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }
    }
}

namespace SA.Analytics.Google
{
    public class GA_Client
    {
        public void SendEventHit(string category, string action) { Debug.Log("Analytics event " + category + " " + action); }
    }

    public static class GA_Manager
    {
        public static readonly GA_Client Client = new GA_Client();
    }
}
