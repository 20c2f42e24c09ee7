/*
 * Passes each drop whose dragged object carries a Draggable to the Dropped delegate; drops of
 * other objects, or with nothing dragged, are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Common
{
    public class DraggableSlot : MonoBehaviour, IDropHandler
    {
        public Action<Draggable> Dropped;

        public void OnDrop(PointerEventData eventData)
        {
            var dropped = eventData.pointerDrag;

            if (dropped != null)
            {
                var draggable = dropped.GetComponent<Draggable>();
                if (draggable != null)
                {
                    Dropped?.Invoke(draggable);
                }
            }
        }
    }
}
