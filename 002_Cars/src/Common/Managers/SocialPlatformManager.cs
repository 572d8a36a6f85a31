/*
 * Creates one Google Play Games social platform on first access to social and initializes it when
 * the manager's Init runs.
 */
using Common.Managers.SocialPlatforms;

namespace Common.Managers
{
	public class SocialPlatformManager : Manager 
	{
		private ISocialPlatform instantiatedSocial;
		public ISocialPlatform social
		{
			get
			{
				if (instantiatedSocial == null)
				{
					instantiatedSocial = new GooglePlayGamesSocialPlatform();
				}
				return instantiatedSocial;
			}
		}

		public override void Init()
		{
			social.Init();
		}
	}
}
