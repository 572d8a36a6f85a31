// Stand-in for the Heyzap ads SDK: no network; a fetched ad is shown at once and its display
// listener hears the events synchronously; every event prints an `ad: ` line.
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
			StandIn.Print("ad: start " + publisherId);
		}
	}

	public class HZShowOptions
	{
		public string Tag;
	}

	public class HZIncentivizedShowOptions : HZShowOptions
	{
	}

	public class HZBannerShowOptions : HZShowOptions
	{
		public string Position;
	}

	// One full-screen ad kind: available once fetched, used up by a show; as the SDK does, the next
	// one is fetched once the shown one is hidden.
	internal class HZFullScreenAd
	{
		private readonly string kind;
		private bool available;
		public Action<string, string> listener;

		public HZFullScreenAd(string kind)
		{
			this.kind = kind;
		}

		public bool IsAvailable()
		{
			return available;
		}

		public void Fetch()
		{
			available = true;
			Event("available", "default");
		}

		public void Show(HZShowOptions options, params string[] states)
		{
			string tag = options == null || options.Tag == null ? "default" : options.Tag;
			if (!available)
			{
				Event("failed", tag);
				return;
			}
			available = false;
			foreach (string state in states)
				Event(state, tag);
			Fetch();
		}

		public void Event(string state, string tag)
		{
			StandIn.Print("ad: " + kind + " " + state + " " + tag);
			if (listener != null)
				listener(state, tag);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static readonly HZFullScreenAd ad = new HZFullScreenAd("interstitial");

		public static void Fetch()
		{
			ad.Fetch();
		}

		public static bool IsAvailable()
		{
			return ad.IsAvailable();
		}

		public static void ShowWithOptions(HZShowOptions options)
		{
			ad.Show(options, "show", "hide");
		}

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			ad.listener = listener == null ? null : listener.Invoke;
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static readonly HZFullScreenAd ad = new HZFullScreenAd("rewarded");

		public static void Fetch()
		{
			ad.Fetch();
		}

		public static void ShowWithOptions(HZIncentivizedShowOptions options)
		{
			ad.Show(options, "show", "incentivized_result_complete", "hide");
		}

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			ad.listener = listener == null ? null : listener.Invoke;
		}
	}

	// The banner: Show loads and shows it; Hide and Destroy act (and print) only when there is
	// something to hide or destroy, as the game hides it from OnGUI every frame.
	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static AdDisplayListener listener;
		private static bool exists;
		private static bool shown;

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			exists = true;
			shown = true;
			string tag = options.Tag == null ? "default" : options.Tag;
			StandIn.Print("ad: banner loaded " + options.Position + " " + tag);
			if (listener != null)
				listener("loaded", tag);
		}

		public static void Hide()
		{
			if (!shown)
				return;
			shown = false;
			StandIn.Print("ad: banner hide");
		}

		public static void Destroy()
		{
			if (!exists)
				return;
			exists = false;
			shown = false;
			StandIn.Print("ad: banner destroy");
		}

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			HZBannerAd.listener = listener;
		}
	}
}
