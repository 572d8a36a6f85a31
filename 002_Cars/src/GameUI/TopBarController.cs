using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Gameplay;
using States;

namespace GameUI
{
    /// <summary>
    /// The bar over every screen: back, settings and the player's coins. Each state sets its mode
    /// and back transition through CommonUIManager when it starts or is uncovered.
    /// </summary>
    public class TopBarController : MonoBehaviour
    {
        public enum TopBarMode
        {
            Hidden,
            Back,
            BackAndSettings,
            Settings
        }

        public delegate void OnReturnTransition();

        public Button backButton;
        public Button settingsButton;
        public Text coinsText;
        public Animator coinsAnimator;

        /// <summary>
        /// Read at click time. Null makes back pop the current state.
        /// </summary>
        public OnReturnTransition onReturnTransition;

        private void Awake()
        {
            backButton.onClick.AddListener(() =>
            {
                if (onReturnTransition != null)
                {
                    onReturnTransition();
                }
                else
                {
                    Manager.Get<StateMachineManager>().PopState();
                }
            });

            settingsButton.onClick.AddListener(() =>
            {
                Manager.Get<StateMachineManager>().PushState<SettingsState>();
            });
        }

        public TopBarMode mode
        {
            set
            {
                gameObject.SetActive(value != TopBarMode.Hidden);
                backButton.gameObject.SetActive(value == TopBarMode.Back || value == TopBarMode.BackAndSettings);
                settingsButton.gameObject.SetActive(value == TopBarMode.Settings || value == TopBarMode.BackAndSettings);
            }
        }

        /// <summary>
        /// Shows PlayerData.coins; animate also bumps the coins display.
        /// </summary>
        public void RefreshCoins(bool animate)
        {
            coinsText.text = PlayerData.coins.ToString();

            if (animate)
            {
                coinsAnimator.SetTrigger("Bump");
            }
        }
    }
}
