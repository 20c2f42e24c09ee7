/*
 * Gives UI elements press feedback: while IsEnabled is true, the object shrinks to 90% of its size
 * when pressed and returns to full size when the pointer is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Common
{
    public class ClickEffect : MonoBehaviour,
                                     IPointerDownHandler,
                                     IPointerUpHandler
    {
        public bool IsEnabled = true;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsEnabled)
                transform.localScale = Vector2.one * .9f;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (IsEnabled)
                transform.localScale = Vector2.one;
        }
    }
}
