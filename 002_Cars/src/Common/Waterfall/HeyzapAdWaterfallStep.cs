/*
 * Connects the ad waterfall interface to the manager returned by Manager.Get. It turns that
 * manager's callback enums into the caller's failure and completion delegates. The Mode passed to
 * the constructor decides whether a rewarded request is sent as a rewarded ad or served as an
 * interstitial. Callback values that are not mapped are dropped, so the caller gets no call for
 * them.
 */
using Common.Managers;

namespace Common.Waterfall
{
    public class HeyzapAdWaterfallStep : IAdWaterfallStep
    {
        public enum Mode
        {
            DEFAULT,
            SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED
        }

        /// <summary>
        /// Expression-bodied, so Manager.Get runs on every use instead of the result being cached
        /// in a field.
        /// </summary>
        private HeyzapManagerV2 heyzapManager => Manager.Get<HeyzapManagerV2>();
        private Mode mode;

        public HeyzapAdWaterfallStep(Mode mode = Mode.DEFAULT)
        {
            this.mode = mode;
        }

        public void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed)
        {
            heyzapManager.ShowInterstitialAd(adTag,
                (HeyzapManagerV2.InterstitialAdCallbackType callback) =>
                {
                    // Only FAILED is passed on; the caller is never told that an interstitial was
                    // shown or closed.
                    if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                        onShowAdFailed();
                });
        }

        public void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted,
            OnShowAdFailed onShowAdFailed)
        {
            if (mode == Mode.SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED)
            {
                // In this mode, closing the interstitial (HIDE) counts as a fully watched
                // reward.
                heyzapManager.ShowInterstitialAd(adTag, (HeyzapManagerV2.InterstitialAdCallbackType callback) =>
                {
                    if (callback == HeyzapManagerV2.InterstitialAdCallbackType.HIDE)
                        onShowRewardedAdCompleted(true);
                    else if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                        onShowAdFailed();
                });
                // Without this return, the rewarded-ad request below would also run after the
                // interstitial.
                return;
            }

            heyzapManager.ShowRewardedAd(adTag,
                (HeyzapManagerV2.RewardedAdCallbackType callback) =>
                {
                    // A completed video reports true and an unfinished one reports false; any
                    // other callback value reaches neither delegate.
                    if (callback == HeyzapManagerV2.RewardedAdCallbackType.FAILED)
                        onShowAdFailed();
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_WATCHED_TILL_END)
                        onShowRewardedAdCompleted(true);
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_NOT_WATCHED_TILL_END)
                        onShowRewardedAdCompleted(false);
                });
        }

        public void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed)
        {
            // The banner is requested at the "top" position and without adTag.
            heyzapManager.ShowBanner((HeyzapManagerV2.BannerAdCallbackType callback) =>
            {
                if (callback == HeyzapManagerV2.BannerAdCallbackType.ERROR)
                {
                    onShowAdFailed();
                    // The failure delegate runs first, and only then is the banner hidden.
                    HideBanner();
                }
            }, "top");
        }

        public void HideBanner()
        {
            heyzapManager.HideBanner();
        }
    }
}
