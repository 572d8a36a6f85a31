/*
 * Enlarges the object by 10% on pointer down when it has no Button or its Button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GameUI
{
    public class ChooseLevelButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private Vector3 baseScale;
        private float scaleChangeOnDown = 0.1f;
        private Button button;

        void Awake()
        {
            baseScale = transform.localScale;
            button = GetComponent<Button>();
        }

        public void OnPointerDown(PointerEventData data)
        {
            if (button == null || button.IsInteractable())
            {
                // This scales the baseScale captured in Awake, not the current scale, so repeated
                // presses don't add up: a scale of 1 always becomes 1.1.
                transform.localScale = baseScale * (1f + scaleChangeOnDown);
            }
        }

        public void OnPointerUp(PointerEventData data)
        {
        }
    }
}
