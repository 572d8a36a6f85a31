using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    /// <summary>
    /// Pressed from a pointer down until that same pointer goes up. A second finger landing on
    /// the button while it is held is ignored, so fingerId always names the holding touch.
    /// </summary>
    public class SimpleRepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool pressed { get; private set; }

        public int fingerId { get; private set; }

        public RectTransform rectTransform
        {
            get
            {
                return transform as RectTransform;
            }
        }

        public void OnPointerDown(PointerEventData data)
        {
            if (!pressed)
            {
                pressed = true;
                fingerId = data.pointerId;
            }
        }

        public void OnPointerUp(PointerEventData data)
        {
            if (data.pointerId == fingerId)
            {
                pressed = false;
            }
        }

        /// <summary>
        /// A hidden button gets no pointer up, so it lets go when it is disabled.
        /// </summary>
        private void OnDisable()
        {
            pressed = false;
        }
    }
}
