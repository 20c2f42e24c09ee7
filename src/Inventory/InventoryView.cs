/*
 * Fills the inventory grid's slots with item views built from an item array. Each call rebuilds
 * the views of the slots it covers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Inventory 
{
    using Models;
    
    public class InventoryView : MonoBehaviour
    {
        [SerializeField] private RectTransform itemContainer;
        [SerializeField] private InventoryItemView itemViewPrefab;
        [SerializeField] private GridLayoutGroup grid;

        private InventoryItemSlot[] slots;

        public void Setup(int inventorySize, Item[] items)
        {
            // Slots are found, inactive ones included, and set up only on the first call, so later
            // Setup calls do not add a second drop handler.
            if (slots == null)
            {
                slots = itemContainer.GetComponentsInChildren<InventoryItemSlot>(true);
                foreach(var slot in slots)
                {
                    slot.Setup();
                }
            }
            

            for (int i = 0; i < slots.Length; i++)
            {
                // Slots at or past inventorySize are left untouched. For example, with 6 slots,
                // inventorySize 4 and 3 items, slots 0–2 get views, slot 3 is emptied and slots
                // 4–5 stay as they were.
                if (i >= inventorySize)
                    continue;

                // A refresh replaces the item views of an earlier Setup.
                foreach (var oldView in slots[i].GetComponentsInChildren<InventoryItemView>(true))
                    Destroy(oldView.gameObject);

                if (i >= items.Length)
                {
                    slots[i].SetItemView(null);
                    continue;
                }

                var instanceView = InstantiateItemView(items[i], slots[i].transform);
                slots[i].SetItemView(instanceView);
            }
        }

        private InventoryItemView InstantiateItemView(Item item, Transform parent)
        {
            var instance = Instantiate(itemViewPrefab, parent);
            instance.Setup(item);
            // Each view is sized to one grid cell and anchored at the centre of its slot.
            instance.RectTransform.sizeDelta = grid.cellSize;
            instance.RectTransform.anchorMin = instance.RectTransform.anchorMax = Vector2.one / 2f;
            return instance;
        }
    }
}
