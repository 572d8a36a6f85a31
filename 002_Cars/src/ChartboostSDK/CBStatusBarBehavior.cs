using UnityEngine;

namespace ChartboostSDK
{
	// The behavior to be performed by Chartboost when showing an ad with respect to the Android status bar (if present)
	public enum CBStatusBarBehavior
	{
        /// <summary>
        /// Implicit values are 0, 1 and 2. Inserting a member above shifts the ones after it.
        /// </summary>
        Ignore,			// Chartboost will show ads in fullscreen mode, covering up any status bar
        RespectButtons,	// Chartboost will show ads in fullscreen mode, but space out UI buttons to avoid covering the status bar
        Respect,		// Chartboost will only show ads full screen if the status bar is hidden - otherwise, ads will be shown in non-fullscreen mode
    }
}
