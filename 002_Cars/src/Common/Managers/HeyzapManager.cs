using UnityEngine;


#if !UNITY_IOS || !UNITY_EDITOR

using Heyzap;

namespace Common.Managers
{
    public class HeyzapManager : Manager
    {
        public string publisherId = "YOUR_HEYZAP_PUBLISHER_ID";
        private StatsManager statsManager;

        public override void Init()
        {
            if (string.IsNullOrEmpty(publisherId))
                throw new System.Exception("publisherId in HeyzapManager cannot be empty!");
            
            HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
            FetchAds();
            SetStatsListeners();

            statsManager = Manager.Get<StatsManager>();
        }

        public bool interstitialAdsAvaible
        {
            get { return HZInterstitialAd.IsAvailable(); }
        }

        public bool interstitialAdDownloadDone { get; private set; }

        private void FetchAds()
        {
            HZInterstitialAd.Fetch();
            HZIncentivizedAd.Fetch();
        }
        
        private void SetStatsListeners()
        {
            HZBannerAd.SetDisplayListener(HZBannerAdListener);
            HZInterstitialAd.SetDisplayListener(HZInterstitialAdListener);
            HZIncentivizedAd.SetDisplayListener(HZIncentivizedAdListener);
        }
        
        public delegate void OnInterstitialAdShow();
        private OnInterstitialAdShow onInterstitialAdShow;
        public void TryToShowAdWithTag(string tag, OnInterstitialAdShow callback = null)
        {
            var showOptions = new HZShowOptions();
            showOptions.Tag = Application.productName + "." + tag;
            
            onInterstitialAdShow = callback;
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.ShowWithOptions(showOptions);
                statsManager.AdShown();
            }
        }
        
        public delegate void OnRewardedAdResult(bool completed);
        private OnRewardedAdResult onRewardedAdResult;
        public void TryToShowRewardedAdWithTag(string tag, OnRewardedAdResult callback)
        {
            var showOptions = new HZIncentivizedShowOptions();
            showOptions.Tag = Application.productName + "." + tag;
            
            onRewardedAdResult = callback;
            HZIncentivizedAd.ShowWithOptions(showOptions);
            statsManager.AdShown();
        }

        public void ShowBanner(string hzBannerShowOptionsPosition = "bottom")
        {
            var showOptions = new HZBannerShowOptions
            {
                Position = hzBannerShowOptionsPosition
            };
            HZBannerAd.ShowWithOptions(showOptions);
            
            tryingToShowBanner = true;
            tryingToShowBannerPosition = hzBannerShowOptionsPosition;
        }
        
        public void HideBanner()
        {
            HZBannerAd.Hide();
            tryingToShowBanner = false;
        }
        
        private string tryingToShowBannerPosition;
        private bool tryingToShowBanner;
        private void HZBannerAdListener(string adState, string adTag)
        {
            if(tryingToShowBanner && adState == "error")
                ShowBanner(tryingToShowBannerPosition);
            else if(adState == "click")
                TrackClickStat();
        }
        
        private void HZInterstitialAdListener(string adState, string adTag)
        {
            if(adState == "click")
                TrackClickStat();
            else if(adState == "show")
                if(onInterstitialAdShow != null) onInterstitialAdShow();
        }
        
        private void HZIncentivizedAdListener(string adState, string adTag)
        {
            if(adState == "click")
                TrackClickStat();
            else if(adState == "incentivized_result_complete")
            {
                if(onRewardedAdResult != null) onRewardedAdResult(true);
            }
            else if(adState == "incentivized_result_incomplete" && onRewardedAdResult != null)
                onRewardedAdResult(false);
        }
        
        private static void TrackClickStat()
        {
            StatsManager statsMngr = Manager.Get<StatsManager>();
            statsMngr.AdClicked();
        }
    }
}
#else
namespace Common.Managers
{    
    public class HeyzapManager : Manager
    {
        public string publisherId = "YOUR_HEYZAP_PUBLISHER_ID";
        
        public override void Init()
        {
        }
    }
}    
#endif
