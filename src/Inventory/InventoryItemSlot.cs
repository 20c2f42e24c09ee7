/*
 * Inventory slot that, once Setup has run, takes any item view dropped onto it and makes that view
 * its own child.
 */
using System;

namespace UI.Inventory
{
    public class InventoryItemSlot : ItemSlot
    {
        public Action ItemDropped;

        public void Setup()
        {
            Dropped += OnItemDropped;
        }

        private void OnItemDropped(InventoryItemView itemView)
        {
            itemView.DropOnSlot(transform, this);
        }
    }
}
