/*
 * Restricts device auto-rotation to either the two landscape orientations or the two portrait
 * orientations, depending on the orientation field, when Init runs.
 */
using UnityEngine;

namespace Common.Managers
{
	public class ScreenOrientationManager : Manager 
	{
		public enum EOrientation
		{
			PORTRAIT,
			LANDSCAPE
		}

		public EOrientation orientation;
	

		public override void Init()
		{
			if (orientation == EOrientation.LANDSCAPE)
			{
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				// AutoRotation is set last so that the device rotates only among the orientations
				// enabled just above.
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
			else if (orientation == EOrientation.PORTRAIT)
			{
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
		}
	}
}
