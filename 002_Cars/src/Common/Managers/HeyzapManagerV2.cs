	using UnityEngine;
	
#if !UNITY_IOS || !UNITY_EDITOR

	using Heyzap;
	
	namespace Common.Managers
	{
     [RequireComponent(typeof(Common.Managers.Validators.ValidateAndroidManifestPackageID))]
     public class HeyzapManagerV2 : Manager
     {
	    public string publisherId = "YOUR_HEYZAP_PUBLISHER_ID";
	    private StatsManager statsManager;
	    private InterstitialAdCallback interstitialCallback;
	    private RewardedAdCallback rewardedCallback;
	    private BannerAdCallback bannerCallback;

	    public override void Init()
	    {
		    if (string.IsNullOrEmpty(publisherId))
			    throw new System.Exception("publisherId in HeyzapManager cannot be empty!");
		    
		    HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
		    FetchAds();
		    SetStatsListeners();
		    
		    statsManager = Manager.Get<StatsManager>();
	    }

	    private void FetchAds()
	    {
		    HZInterstitialAd.Fetch();
		    HZIncentivizedAd.Fetch();
	    }
        
	    private void SetStatsListeners()
	    {
		    HZBannerAd.SetDisplayListener(HZBannerAdListener);
			HZInterstitialAd.SetDisplayListener(HZVideoAdListener);
		    HZIncentivizedAd.SetDisplayListener(HZIncentivizedAdListener);
	    }

	    public bool AreAnyAdsAvaible()
	    {
		    return HZInterstitialAd.IsAvailable();
	    }
    
	    public delegate void InterstitialAdCallback(InterstitialAdCallbackType type);
	    public enum InterstitialAdCallbackType
	    {
		    SHOW,
		    HIDE,
		    CLICK,
		    FAILED
	    }
	    public void ShowInterstitialAd(string adTag, InterstitialAdCallback callback = null)
	    {
		    var showOptions = new HZShowOptions();
		    showOptions.Tag = Application.productName + "." + adTag;
		    
		    interstitialCallback = callback;
		    if (HZInterstitialAd.IsAvailable())
		    {
			    HZInterstitialAd.ShowWithOptions(showOptions);
			    statsManager.AdShown();
		    }
		    else if (callback != null)
		    {
			    callback(InterstitialAdCallbackType.FAILED);
		    }
	    }

	    public delegate void RewardedAdCallback(RewardedAdCallbackType type);
	    public enum RewardedAdCallbackType
	    {
		    SHOW,
		    HIDE,
		    CLICK,
		    FAILED,
		    VIDEO_WATCHED_TILL_END,
		    VIDEO_NOT_WATCHED_TILL_END
	    }
	    public void ShowRewardedAd(string adTag, RewardedAdCallback callback = null)
	    {
		    var showOptions = new HZIncentivizedShowOptions();
		    showOptions.Tag = Application.productName + "." + adTag;
		    
		    rewardedCallback = callback;
		    HZIncentivizedAd.ShowWithOptions(showOptions);
		    statsManager.AdShown();
	    }

	    public bool showingBanner { get; private set; }
	    
	    public delegate void BannerAdCallback(BannerAdCallbackType type);
	    public enum BannerAdCallbackType
	    {
		    LOADED,
		    ERROR,
		    CLICK
	    }

	    public void ShowBanner(BannerAdCallback callback = null, string hzBannerShowOptionsPosition = "top")
	    {
		    var showOptions = new HZBannerShowOptions
		    {
			    Position = hzBannerShowOptionsPosition
		    };
		    HZBannerAd.ShowWithOptions(showOptions);
		    
		    bannerCallback = callback;
		    lastBannerPosition = hzBannerShowOptionsPosition;
		    showingBanner = true;
	    }
        
	    public void HideBanner()
	    {
		    HZBannerAd.Hide();
		    HZBannerAd.Destroy();
		    showingBanner = false;
	    }
	    
	    private void OnGUI()
	    {
		    if (!showingBanner)
		    {
			    HZBannerAd.Hide();
		    }
	    }
	    
	    private string lastBannerPosition;
	    
	    private void HZVideoAdListener(string adState, string adTag)
	    {
		    ProcessInterstitialCallback(adState);
	    }
	    
	    private void HZInterstitialAdListener(string adState, string adTag)
	    {
		    ProcessInterstitialCallback(adState);
	    }

	    private void ProcessInterstitialCallback(string adState)
	    {
		    if (adState == "show")
		    {
			    statsManager.AdShownSuccessBasedOnCallbacks("heyzap");
		    }
		    
		    if (adState == "click")
		    {
			    statsManager.AdClicked();
		    }
		    
		    if (interstitialCallback != null)
		    {
			    switch (adState)
			    {
				    case "show":
					    interstitialCallback(InterstitialAdCallbackType.SHOW);
					    break;

				    case "hide":
					    interstitialCallback(InterstitialAdCallbackType.HIDE);
					    break;

				    case "click":
					    interstitialCallback(InterstitialAdCallbackType.CLICK);
					    break;

				    case "failed":
					    interstitialCallback(InterstitialAdCallbackType.FAILED);
					    break;
			    }
		    }
	    }
	    
	    private void HZIncentivizedAdListener(string adState, string adTag)
	    {
		    if (adState == "show")
		    {
			    statsManager.AdShownSuccessBasedOnCallbacks("heyzap");
		    }
		    
		    if (adState == "click")
		    {
			    statsManager.AdClicked();
		    }
		    
		    if (rewardedCallback != null)
		    {
			    switch (adState)
			    {
				    case "show":
					    rewardedCallback(RewardedAdCallbackType.SHOW);
					    break;

				    case "hide":
					    rewardedCallback(RewardedAdCallbackType.HIDE);
					    break;

				    case "click":
					    rewardedCallback(RewardedAdCallbackType.CLICK);
					    break;

				    case "failed":
					    rewardedCallback(RewardedAdCallbackType.FAILED);
					    break;
				    
				    case "incentivized_result_complete":
					    rewardedCallback(RewardedAdCallbackType.VIDEO_WATCHED_TILL_END);
					    break;
				    
				    case "incentivized_result_incomplete":
					    rewardedCallback(RewardedAdCallbackType.VIDEO_NOT_WATCHED_TILL_END);
					    break;
			    }
		    }
	    }
	    
	    private void HZBannerAdListener(string adState, string adTag)
	    {
		    if (adState == "error" && showingBanner)
				    ShowBanner(bannerCallback, lastBannerPosition);
		    else if(adState == "click")
				    statsManager.AdClicked();

		    if (bannerCallback != null)
		    {
			    switch (adState)
			    {
				    case "loaded":
					    bannerCallback(BannerAdCallbackType.LOADED);
					    break;

				    case "error":
					    bannerCallback(BannerAdCallbackType.ERROR);
					    break;

				    case "click":
					    bannerCallback(BannerAdCallbackType.CLICK);
					    break;
			    }
		    }
	    }
     }
	}
#else
	namespace Common.Managers
	{    
         public class HeyzapManagerV2 : Manager
         {
	         public string publisherId = "YOUR_HEYZAP_PUBLISHER_ID";
        
	         public override void Init()
	         {
	         }
         }
	}    
#endif
