/*
 * Callback after a rewarded ad, telling whether it was watched to the end.
 */
namespace Common.Waterfall
{
	public delegate void OnShowRewardedAdCompleted(bool watchedAdTillTheEnd);
}
