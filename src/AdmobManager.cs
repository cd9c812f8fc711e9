/*
 * Wraps one static interstitial ad: Start initializes the ads SDK and creates the ad, loadAdmob
 * requests content, and showAdmob or forceShowAdmob display it once loaded. Every method returns
 * early when the PlayerPrefs integer under the key checked here equals 1. The static showTogle
 * flag gates both loading and the non-forced show.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {

    /// <summary>
    /// Static so the static load and show methods can reach the instance that Start creates.
    /// </summary>
    private static InterstitialAd interstitial;
    public static bool showTogle;
    private string interstitialId = string.Empty;
    private string appId = string.Empty;

    void Start()
    {
        interstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
        appId = "YOUR_ADMOB_APP_ID";

        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            return;
        }

        MobileAds.Initialize(appId);
        interstitial = new InterstitialAd(interstitialId);
    }

    void OnDestroy()
    {
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            return;
        }

        interstitial.Destroy();
    }

    public static void loadAdmob()
    {
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            return;
        }

        if (showTogle)
        {
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }

    public static void showAdmob()
    {
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            return;
        }

        if (showTogle && interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        // Flips on every call, whether or not an ad was shown; starting from false, the first call
        // only sets it true and the second shows a loaded ad.
        showTogle = !showTogle;
    }

    public static void forceShowAdmob()
    {
        if (PlayerPrefs.GetInt("CHX89-69", 0) == 1)
        {
            return;
        }

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
