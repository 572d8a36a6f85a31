/*
 * Callback that receives a single score loaded from the social platform.
 */
using UnityEngine.SocialPlatforms;

namespace Common.Managers.SocialPlatforms
{
	public delegate void OnScoreLoaded(IScore score);
}
