/*
 * Exposes a get-coins button and a waiting overlay. Awake forwards button clicks to
 * onGetCoinsButtonClicked, ignoring them while no handler is set.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
    public class DidYouKnowPopupStateConnector : UIConnector
    {
        public delegate void OnClick();

        public GameObject waitingOverlayGameObject;
        public Button getCoinsButton;
        public OnClick onGetCoinsButtonClicked;

        void Awake()
        {
            getCoinsButton.onClick.AddListener(() =>
            {
                if (onGetCoinsButtonClicked != null)
                {
                    onGetCoinsButtonClicked();
                }
            });
        }
    }
}
