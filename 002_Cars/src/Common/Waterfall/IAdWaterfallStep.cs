namespace Common.Waterfall
{
	/// <summary>
	/// One ad network in the waterfall. A step that cannot show the ad calls onShowAdFailed, and
	/// the waterfall tries the next step.
	/// </summary>
	public interface IAdWaterfallStep
	{
		void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed);

		void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed);

		void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed);

		void HideBanner();
	}
}
