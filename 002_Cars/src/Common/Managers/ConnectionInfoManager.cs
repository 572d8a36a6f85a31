namespace Common.Managers
{
	/// <summary>
	/// Where the game's server is: the requests go to homeURL + path, so homeURL ends with "/".
	/// </summary>
	public class ConnectionInfoManager : Manager
	{
		public string gameName;
		public string homeURL;

		/// <summary>
		/// Nothing to set up; gameName and homeURL are read as set in the scene.
		/// </summary>
		public override void Init()
		{
		}
	}
}
