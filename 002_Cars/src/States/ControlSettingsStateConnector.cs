/*
 * Connects the three steering-scheme toggles and the return button to delegates set by the state.
 * Setting currentMode turns on toggle 0, 1 or 2 in the group. If that toggle was off, Unity raises
 * its onValueChanged. The Awake listener then swaps its sprite and reports the index through
 * onSettingsModeChanged. Toggles being switched off only get their off sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
    /// <summary>
    /// UI Components required
    /// 
    /// Button "returnButton"
    /// </summary>
    public class ControlSettingsStateConnector : UIConnector
    {
        public delegate void OnClick();
        public delegate void OnToggleChanged(int mode);

        public ToggleGroup toggleGroup;
        public Toggle scheme1Toggle;
        public Toggle scheme2Toggle;
        public Toggle scheme3Toggle;
        public Button returnButton;
        public OnClick onReturnButtonClicked;
        public OnToggleChanged onSettingsModeChanged;

        /// <summary>
        /// There are two sprite pairs: pair 1 is used by toggles one and three, and pair 2 by
        /// toggle two.
        /// </summary>
        [SerializeField]
        private Sprite toggleOnBackground1;
        [SerializeField]
        private Sprite toggleOffBackground1;
        [SerializeField]
        private Sprite toggleOnBackground2;
        [SerializeField]
        private Sprite toggleOffBackground2;

        /// <summary>
        /// Holds the last value given to the currentMode setter. Clicking a toggle does not update
        /// it.
        /// </summary>
        private int lastShownMode;

        public int currentMode
        {
            get
            {
                return lastShownMode;
            }
            set
            {
                lastShownMode = value;

                // Values other than 0, 1 and 2 are stored but change no toggle.
                if (lastShownMode == 0)
                {
                    scheme1Toggle.isOn = true;
                    // NotifyToggleOn makes the group switch the other toggles off, and their
                    // listeners then show their off sprites.
                    toggleGroup.NotifyToggleOn(scheme1Toggle);
                }
                else if (lastShownMode == 1)
                {
                    scheme2Toggle.isOn = true;
                    toggleGroup.NotifyToggleOn(scheme2Toggle);
                }
                else if (lastShownMode == 2)
                {
                    scheme3Toggle.isOn = true;
                    toggleGroup.NotifyToggleOn(scheme3Toggle);
                }

            }
        }

        void Awake()
        {
            scheme1Toggle.onValueChanged.AddListener((on) =>
            {
                // Only the toggle being switched on reports its index, so one click produces one
                // mode change.
                if (on)
                {
                    scheme1Toggle.GetComponent<Image>().sprite = toggleOnBackground1;
                    if (onSettingsModeChanged != null)
                    {
                        onSettingsModeChanged(0);
                    }
                }
                else
                {
                    scheme1Toggle.GetComponent<Image>().sprite = toggleOffBackground1;
                }

            });

            scheme2Toggle.onValueChanged.AddListener((on) =>
            {
                if (on)
                {
                    scheme2Toggle.GetComponent<Image>().sprite = toggleOnBackground2;
                    if (onSettingsModeChanged != null)
                    {
                        onSettingsModeChanged(1);
                    }
                }
                else
                {
                    scheme2Toggle.GetComponent<Image>().sprite = toggleOffBackground2;
                }

            });

            scheme3Toggle.onValueChanged.AddListener((on) =>
            {
                if (on)
                {
                    scheme3Toggle.GetComponent<Image>().sprite = toggleOnBackground1;
                    if (onSettingsModeChanged != null)
                    {
                        onSettingsModeChanged(2);
                    }
                }
                else
                {
                    scheme3Toggle.GetComponent<Image>().sprite = toggleOffBackground1;
                }

            });

            // Clicks are ignored while no return handler is assigned.
            returnButton.onClick.AddListener(() =>
                {
                    if (onReturnButtonClicked != null)
                    {
                        onReturnButtonClicked();
                    }
                });
        }
    }
}
