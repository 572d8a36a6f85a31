using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Connection;
using Common.Managers.States;
using Gameplay;

namespace Common.Managers
{
	/// <summary>
	/// The server-driven model the states ask. The settings below are the defaults; Init downloads
	/// the model from homeURL + "model/" + gameName, and each key it holds replaces its setting:
	/// {"globalBanner": true, "adStates": ["title", "success"], "popupsAfterSuccess": {"didyouknow": [2, 6]},
	/// "popupsAfterFailure": {"isyourcarslow": [3]}, "rateReminderLevels": [4, 9], "coinsPerStar": 10}
	/// </summary>
	public class ModelManager : Manager
	{
		private const string RATED_ALREADY = "ratedAlready";

		/// <summary>
		/// The levels after which the popup named `popup` is shown.
		/// </summary>
		[Serializable]
		public class PopupLevels
		{
			public string popup;
			public List<int> levels = new List<int>();
		}

		public bool globalBanner;
		// AdsContext ids of the states that show an interstitial when they start.
		public List<string> adStates = new List<string>();
		public List<PopupLevels> popupsAfterSuccess = new List<PopupLevels>();
		public List<PopupLevels> popupsAfterFailure = new List<PopupLevels>();
		public List<int> rateReminderLevels = new List<int>();
		public int coinsPerStar = 10;

		public override void Init()
		{
			ConnectionInfoManager connectionInfo = Get<ConnectionInfoManager>();
			var downloader = new ModelDownloader(connectionInfo.gameName, connectionInfo.homeURL);
			StartCoroutine(downloader.DownloadModelCoroutine(OnModelDownloaded));
		}

		private void OnModelDownloaded(object jsonResult)
		{
			// Without a model the defaults stay.
			var model = jsonResult as Dictionary<string, object>;
			if (model == null)
				return;

			object value;
			if (model.TryGetValue("globalBanner", out value))
				globalBanner = (bool)value;
			if (model.TryGetValue("adStates", out value))
				adStates = ((List<object>)value).ConvertAll(id => (string)id);
			if (model.TryGetValue("popupsAfterSuccess", out value))
				popupsAfterSuccess = ToPopupLevels(value);
			if (model.TryGetValue("popupsAfterFailure", out value))
				popupsAfterFailure = ToPopupLevels(value);
			if (model.TryGetValue("rateReminderLevels", out value))
				rateReminderLevels = ToLevels(value);
			if (model.TryGetValue("coinsPerStar", out value))
				coinsPerStar = Convert.ToInt32(value);
		}

		private static List<int> ToLevels(object json)
		{
			return ((List<object>)json).ConvertAll(levelNo => Convert.ToInt32(levelNo));
		}

		private static List<PopupLevels> ToPopupLevels(object json)
		{
			var result = new List<PopupLevels>();
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)json)
			{
				result.Add(new PopupLevels { popup = pair.Key, levels = ToLevels(pair.Value) });
			}
			return result;
		}

		private static bool HasLevel(List<PopupLevels> popups, string popupName, int levelNo)
		{
			return popups.Exists(popup => popup.popup == popupName && popup.levels.Contains(levelNo));
		}

		public bool HasToShowGlobalBanner()
		{
			return globalBanner;
		}

		public bool HasToShowAdForState(State state)
		{
			return adStates.Contains(AdsContext.StateToStringId(state));
		}

		public bool NeedsToShowPopupAfterLevelSuccess(string popupName, int levelNo)
		{
			return HasLevel(popupsAfterSuccess, popupName, levelNo);
		}

		public bool NeedsToShowPopupAfterLevelFailure(string popupName, int levelNo)
		{
			return HasLevel(popupsAfterFailure, popupName, levelNo);
		}

		/// <summary>
		/// Never once the player has rated the game.
		/// </summary>
		public bool HasToShowRateReminderForLevel(int levelNo)
		{
			return PlayerPrefs.GetInt(RATED_ALREADY, 0) == 0 && rateReminderLevels.Contains(levelNo);
		}

		/// <summary>
		/// Marks the game as rated, for this and every later run.
		/// </summary>
		public void RatedAlready()
		{
			PlayerPrefs.SetInt(RATED_ALREADY, 1);
			PlayerPrefs.Save();
		}

		public int GetRewardForStars(int stars)
		{
			return stars * coinsPerStar;
		}
	}
}
