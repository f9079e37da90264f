/*
 * Wraps three ad networks behind one persistent singleton: Google Mobile Ads for the banner and an
 * interstitial, Unity Ads for video, and Chartboost for interstitials, rewarded video and cross
 * promotion. Start picks per-platform IDs through InitializeIDs, then initializes and preloads
 * each network, so the show methods depend on Start having run. Most show methods fall back from
 * one network to another and then request a new cache, so a later call can find an ad ready. A
 * "noads" PlayerPrefs value of 1 turns off the banner, interstitials and cross promotion, but not
 * rewarded video or more-apps. Completed rewarded videos from either network reach
 * OnRewardedVideoCompleted.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using Prime31;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Raised with videoReward from the inspector when a rewarded video finishes on either network,
    /// not with any amount the network itself reports.
    /// </summary>
    public Action<int> OnRewardedVideoCompleted;
    [Header("Rewarded Video Reward Amount")]
    [SerializeField]
    private int videoReward;
    #region VARIABLE

    private static AdsManager _instance;

    public static AdsManager SharedInstance { get { return _instance; } }

    private BannerView bannerView;
    private InterstitialAd interstitial;

    #endregion

    #region UNITY_INSPECTOR

    [Header("Android Ad Settings")]
    [SerializeField]
    private string admobBannerAndroid = string.Empty;
    [SerializeField]
    private string admobInterstitialAndroid = string.Empty;
    [SerializeField]
    private string unityAdsAndroid = "126975";
    [SerializeField]
    private string chartboostAppIdAndroid = string.Empty;
    [SerializeField]
    private string chartboostSignatureAndroid = string.Empty;


    [Header("iOS Ad Settings")]
    [SerializeField]
    private string admobBannerIOS = string.Empty;
    [SerializeField]
    private string admobInterstitialIOS = string.Empty;
    [SerializeField]
    private string unityAdsIOS = "126974";
    [SerializeField]
    private string chartboostAppIdIOS = string.Empty;
    [SerializeField]
    private string chartboostSignatureIOS = string.Empty;

    [Header("Unity Ad Settings")]
    [SerializeField]
    private string rewardedVideoZoneID = "rewardedVideoZone";

    #endregion

    #region PRIVATE_VARIABLE
    /// <summary>
    /// Filled from the iOS or Android inspector fields by InitializeIDs in Start; they stay empty
    /// until then.
    /// </summary>
    private string admobBannerID = string.Empty;
    private string admobInterstitialID = string.Empty;
    private string unityAdsID = string.Empty;
    private string chartboostAppID = string.Empty;
    private string chartboostSignature = string.Empty;
    #endregion

    #region UNITY_MONOBEHAVIOUR_FUNCTIONS

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy, so
    /// SharedInstance keeps pointing at that first instance.
    /// </summary>
    private void Awake()
    {

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion
    private void Start()
    {
        // IDs must be chosen before any network below is created or initialized, since each call
        // reads these fields.
        InitializeIDs();
        if (PlayerPrefs.GetInt("noads", 0) == 0)
            CacheCrossPromoInterstitial();
        if (PlayerPrefs.GetInt("noads", 0) == 0)
        {
            // Only this one banner view is created; ShowBanner and HideBanner just toggle it, and
            // DestoryBanner releases it for good.
            bannerView = new BannerView(admobBannerID, AdSize.SmartBanner, AdPosition.Top);
            AdRequest bannerRequest = new AdRequest.Builder().Build();
            bannerView.LoadAd(bannerRequest);
            interstitial = new InterstitialAd(admobInterstitialID);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(unityAdsID);
        }
        // The selected app ID and signature are passed in both pairs of the call.
        Chartboost.init(chartboostAppID, chartboostSignature, chartboostAppID, chartboostSignature, true);
        CacheInterstitialAds();
        CacheCBCrossPromo();
        // Shows the CrossPromo location 0.15 seconds after Start, forced so it is requested even
        // when nothing is reported cached yet.
        Invoke("ShowCross", .15f);
    }

    private void ShowCross()
    {
        Debug.Log("forced cross");
        SharedInstance.ShowCBCrossPromo(true);
    }


    private void OnEnable()
    {
        Chartboost.didCompleteRewardedVideoEvent += OnChartboostRewardedVideoCompleted;
    }


    private void OnDisable()
    {
        Chartboost.didCompleteRewardedVideoEvent -= OnChartboostRewardedVideoCompleted;
    }



    #region UNITY_ADMOB
    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Unlike HideBanner, this releases the native view and nulls the field, so ShowBanner and
    /// HideBanner do nothing afterwards.
    /// </summary>
    public void DestoryBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
            bannerView = null;
        }
    }
    /// <summary>
    /// Replaces the AdMob interstitial with a new one and loads it, and asks Chartboost to cache
    /// its "None" location.
    /// </summary>
    public void CacheInterstitialAds()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
            return;
        interstitial = new InterstitialAd(admobInterstitialID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        Chartboost.cacheInterstitial("None");
    }

    /// <summary>
    /// Prefers a cached Chartboost interstitial, then a loaded AdMob one, and re-caches both
    /// networks afterwards even when nothing was shown.
    /// </summary>
    public void ShowInterstitialAds()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
            return;
        if (Chartboost.hasCachedInterstitial("None"))
        {
            Chartboost.showInterstitial("None");
        }
        else if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        CacheInterstitialAds();
    }
    public void ShowMoreGames()
    {
        Chartboost.showMoreApps("None");
        Chartboost.cacheMoreApps("None");
    }


    /// <summary>
    /// Tries the default Unity Ads placement first, then a cached Chartboost interstitial; if
    /// neither shows, it falls through to ShowInterstitialAds, which can still show the AdMob
    /// interstitial.
    /// </summary>
    public void ShowVideoInterstitialAds()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
            return;
        bool isShowing = false;

        #region UNITY_ADS
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            isShowing = true;
        }
        #endregion
        else
        {
            #region CHARTBOOST

            if (Chartboost.hasCachedInterstitial("None"))
            {
                Chartboost.showInterstitial("None");
                isShowing = true;
            }

            #endregion
        }

        Chartboost.cacheInterstitial("None");
        if (!isShowing)
            ShowInterstitialAds();
    }

    /// <summary>
    /// Returns true when a rewarded video was started. Unity Ads reports back through
    /// OnUnityRewardedVideoShown, Chartboost through the event subscribed in OnEnable.
    /// </summary>
    public bool ShowRewardedVideoAds()
    {
        bool isAvailable = false;
        if (Advertisement.IsReady(rewardedVideoZoneID))
        {
            ShowOptions options = new ShowOptions { resultCallback = OnUnityRewardedVideoShown };
            Advertisement.Show(rewardedVideoZoneID, options);
            isAvailable = true;
        }
        else if (Chartboost.hasCachedRewardedVideo("None"))
        {
            Chartboost.showRewardedVideo("None");
            isAvailable = true;
        }

        // Runs whether or not a video was shown, so the next call has a better chance of finding
        // one cached.
        Chartboost.cacheRewardedVideo("None");

        return isAvailable;
    }

    public void CacheCBCrossPromo()
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
            return;
        Chartboost.cacheInterstitial("CrossPromo");

    }

    public void ShowCBCrossPromo(bool isForced = false)
    {
        if (PlayerPrefs.GetInt("noads", 0) == 1)
            return;
        // isForced shows the CrossPromo location even when nothing is cached; the noads check
        // above still blocks it.
        if (Chartboost.hasCachedInterstitial("CrossPromo") || isForced)
        {
            Chartboost.showInterstitial("CrossPromo");
        }

        CacheCBCrossPromo();
    }
    #endregion


    #region ADMOB

    public void CacheCrossPromoInterstitial()
    {
    }

    public void ShowCrossPromoInterstitial()
    {
    }

    #endregion

    #region UNITY_FUNCTIONS

    private void VideoWatchedCompletely(int reward)
    {
        if (OnRewardedVideoCompleted != null)
        {
            OnRewardedVideoCompleted(reward);
        }
    }
    #endregion

    #region CONVENIENT_METHODS

    /// <summary>
    /// The reward Chartboost passes is ignored and videoReward is paid instead; time scale is then
    /// set back to 1.
    /// </summary>
    private void OnChartboostRewardedVideoCompleted(int reward)
    {
        VideoWatchedCompletely(videoReward);
        Time.timeScale = 1f;

    }

    private void OnChartboostRewardedVideoFinished(string arg1, string arg2)
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Only Finished pays the reward; Skipped and Failed only log. Time scale is set back to 1 in
    /// every case.
    /// </summary>
    private void OnUnityRewardedVideoShown(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                VideoWatchedCompletely(videoReward);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
        Time.timeScale = 1f;
    }

    private void InitializeIDs()
    {
        // Any platform other than iPhone, the editor included, gets the Android values.
        bool iOS = Application.platform == RuntimePlatform.IPhonePlayer;
        admobBannerID = iOS ? admobBannerIOS : admobBannerAndroid;
        admobInterstitialID = iOS ? admobInterstitialIOS : admobInterstitialAndroid;
        unityAdsID = iOS ? unityAdsIOS : unityAdsAndroid;
        chartboostAppID = iOS ? chartboostAppIdIOS : chartboostAppIdAndroid;
        chartboostSignature = iOS ? chartboostSignatureIOS : chartboostSignatureAndroid;

    }

    #endregion
}
