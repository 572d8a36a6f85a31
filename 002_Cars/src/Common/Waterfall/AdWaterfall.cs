using System.Collections.Generic;
using UnityEngine;

namespace Common.Waterfall
{
	/// <summary>
	/// Shows an ad through its steps in order: when a step reports OnShowAdFailed the next one is
	/// tried, and when the last one fails the caller's onShowAdFailed is called.
	/// </summary>
	public class AdWaterfall : Singleton<AdWaterfall>
	{
		private readonly List<IAdWaterfallStep> steps = new List<IAdWaterfallStep>
		{
			new HeyzapAdWaterfallStep()
		};

		public void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed = null)
		{
			Show(AdWaterfallType.BANNER, adTag, 0, null, onShowAdFailed);
		}

		public void HideBanner()
		{
			foreach (IAdWaterfallStep step in steps)
				step.HideBanner();
		}

		/// <summary>
		/// onShowRewardedAdCompleted tells whether the ad was watched till its end.
		/// </summary>
		public void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed = null)
		{
			Show(AdWaterfallType.REWARDED, adTag, 0, onShowRewardedAdCompleted, onShowAdFailed);
		}

		private void Show(AdWaterfallType type, string adTag, int stepNo, OnShowRewardedAdCompleted onCompleted, OnShowAdFailed onShowAdFailed)
		{
			if (stepNo == steps.Count)
			{
				Debug.Log("No step of the waterfall could show the " + type + " ad " + adTag);
				if (onShowAdFailed != null)
					onShowAdFailed();
				return;
			}

			OnShowAdFailed tryNextStep = () => Show(type, adTag, stepNo + 1, onCompleted, onShowAdFailed);
			if (type == AdWaterfallType.BANNER)
				steps[stepNo].ShowBanner(adTag, tryNextStep);
			else
				steps[stepNo].ShowRewardedAd(adTag, onCompleted, tryNextStep);
		}
	}
}
