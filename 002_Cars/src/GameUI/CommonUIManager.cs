using UnityEngine;
using Common.Managers;
using States;

namespace GameUI
{
    /// <summary>
    /// The UI every state shares: the top bar, the background shown when no level is behind the
    /// screen, and the overlay that dims what lies under a screen.
    /// </summary>
    public class CommonUIManager : Manager
    {
        public TopBarController topBar;
        public BackgroundController background;
        public GameObject backgroundOverlay;

        public override void Init()
        {
            RefreshTopBarCoins(false);
        }

        public void SetTopBarMode(TopBarController.TopBarMode mode)
        {
            topBar.mode = mode;
        }

        public void SetTopBarBackTransition(TopBarController.OnReturnTransition transition)
        {
            topBar.onReturnTransition = transition;
        }

        public void SetBackground(bool hasBackground, bool hasOverlay)
        {
            background.gameObject.SetActive(hasBackground);
            backgroundOverlay.SetActive(hasOverlay);
        }

        public void RefreshTopBarCoins(bool animate)
        {
            topBar.RefreshCoins(animate);
        }
    }
}
