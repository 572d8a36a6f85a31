using Common.Connection;

namespace Common.Managers
{
	/// <summary>
	/// Runs the Stats coroutines on this object; Init reports the registration (first run only)
	/// and the login.
	/// </summary>
	public class StatsManager : Manager
	{
		private Stats stats;

		public override void Init()
		{
			ConnectionInfoManager connectionInfo = Get<ConnectionInfoManager>();
			stats = new Stats(connectionInfo.gameName, connectionInfo.homeURL);
			StartCoroutine(stats.OnInit(this));
		}

		public void AdShown()
		{
			StartCoroutine(stats.TrackAdShown());
		}

		public void AdClicked()
		{
			StartCoroutine(stats.TrackAdClicked());
		}

		public void AdShownSuccessBasedOnCallbacks(string stepid)
		{
			StartCoroutine(stats.TrackAdShownSuccessBasedOnCallbacks(stepid));
		}

		public void ItemBought(string itemId, int count)
		{
			StartCoroutine(stats.TrackItemBought(itemId, count));
		}
	}
}
