/*
 * Drop target that holds at most one item view. It raises Dropped with the dragged item view and
 * leaves moving the view to whoever handles the event.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Inventory
{
    public class ItemSlot : MonoBehaviour, IDropHandler
    {
        protected InventoryItemView ItemView;
        public Action<InventoryItemView> Dropped;

        public void SetItemView(InventoryItemView view)
        {
            ItemView = view;
            if (view != null)
                view.CurrentSlot = this;
        }

        public void OnDrop(PointerEventData eventData)
        {
            // An occupied slot ignores drops, so items only land in empty slots.
            if (ItemView != null)
                return;

            // pointerDrag is the object being dragged; drops of anything without an
            // InventoryItemView are ignored.
            GameObject dropped = eventData.pointerDrag;
            if(dropped != null)
            {
                InventoryItemView draggableItem = dropped.GetComponent<InventoryItemView>();
                if (draggableItem != null && draggableItem != ItemView)
                {
                    Dropped?.Invoke(draggableItem);
                }
            }
        }
    }
}
