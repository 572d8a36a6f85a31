/*
 * Callback run when an ad waterfall fails to show an ad.
 */
namespace Common.Waterfall
{
	public delegate void OnShowAdFailed();
}
