using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    /// <summary>
    /// Pressed while at least one pointer holds the area down, whichever pointer it is.
    /// </summary>
    public class SimpleRepeatArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private int heldPointers;

        public bool pressed
        {
            get
            {
                return heldPointers > 0;
            }
        }

        public void OnPointerDown(PointerEventData data)
        {
            heldPointers++;
        }

        public void OnPointerUp(PointerEventData data)
        {
            if (heldPointers > 0)
            {
                heldPointers--;
            }
        }

        /// <summary>
        /// A hidden area gets no pointer up, so it lets go of every pointer when it is disabled.
        /// </summary>
        private void OnDisable()
        {
            heldPointers = 0;
        }
    }
}
