/*
 * Ad formats a waterfall can serve: interstitial, rewarded or banner.
 */
namespace Common.Waterfall
{
	public enum AdWaterfallType
	{
		INTERSTITIAL,
		REWARDED,

		BANNER
	}
}
