/*
 * Steps through finished adventures one at a time. For each one it grants XP to the player, shows
 * the character's resume with its item, and lays the adventure's loot out as draggable item views.
 * Each loot item moved out of its slot raises LootCollected. When all loot slots are empty, the
 * next adventure is shown, and after the last one FinishedLoot is raised.
 */
using System;
using System.Linq;

using UnityEngine;

using Models;
using UI.Inventory;
using UI.Resumes;

namespace UI.Loot
{
    public class LootView : MonoBehaviour
    {
        [SerializeField] private ResumeView resume;
        [SerializeField] private Transform lootContainer;
        [SerializeField] private UnityEngine.UI.Text title;
        [SerializeField] private UnityEngine.UI.Text lootTitle;
        [SerializeField] private InventoryItemView itemViewPrefab;
        
        private ItemSlot[] itemSlots;

        private CharacterAdventure[] finishedAdventures;
        private Player player;
        /// <summary>
        /// Index into finishedAdventures of the adventure currently on screen.
        /// </summary>
        private int currentAdventure;

        public Action FinishedLoot;
        public Action<Item> LootCollected;

        public void Setup(CharacterAdventure[] adventures, Player curPlayer)
        {
            finishedAdventures = adventures;
            itemSlots = lootContainer.GetComponentsInChildren<ItemSlot>(true);
            player = curPlayer;
            ShowAdventure(0);
        }

        private void ShowAdventure(int index)
        {
            // Reached after the last adventure, or at once when Setup is given an empty array.
            if (index >= finishedAdventures.Length)
            {
                FinishedLoot?.Invoke();
                return;
            }

            currentAdventure = index;
            var adventure = finishedAdventures[index];
            // The XP goes to the player under the character's race, and the flag AddXp returns is
            // passed on to the resume.
            var leveledUp = player.AddXp(adventure.Character.Race, adventure.Xp);
            resume.Setup(adventure.Character, player, leveledUp);
            resume.SetItem(adventure.Item);
            resume.Show();
            ShowLoot(adventure.Loot);
            // With no loot to collect, no drop comes: the next adventure follows at once.
            if (adventure.Loot.Length == 0)
            {
                resume.Hide();
                ShowAdventure(index + 1);
            }
        }
      
        private void ShowLoot(Item[] items)
        {
            // Loot slots beyond the number of items are cleared; items beyond the number of slots
            // get no view.
            for (var i = 0; i < itemSlots.Length; i++)
            {
                if (i >= items.Length)
                {
                    itemSlots[i].SetItemView(null);
                    continue;
                }

                var instanceView = InstantiateItemView(items[i], itemSlots[i].transform);
                itemSlots[i].SetItemView(instanceView);
            }
        }

        private InventoryItemView InstantiateItemView(Item item, Transform parent)
        {
            var instance = Instantiate(itemViewPrefab, parent);
            instance.Setup(item);
            // Loot views get a fixed size of 170 × 200 and are anchored at the centre of their
            // slot.
            instance.RectTransform.sizeDelta = new Vector2(170, 200f);
            instance.RectTransform.anchorMin = instance.RectTransform.anchorMax = Vector2.one / 2f;
            instance.Dropped += OnItemDropped;
            return instance;
        }

        private void OnItemDropped(InventoryItemView itemView)
        {
            // Once collected, the item is the inventory's: moving it again is no loot.
            itemView.Dropped -= OnItemDropped;
            LootCollected?.Invoke(itemView.Item);
            // A collected view is reparented to another slot before Dropped fires, so a loot slot
            // with no child counts as empty. With 3 loot items, the count after each drop is 2, 1,
            // then 0, and only the third drop moves on.
            var collected = itemSlots.Count(s => s.transform.childCount > 0);
            if (collected == 0)
            {
                resume.Hide();
                ShowAdventure(currentAdventure + 1);
            }
        }
    }
}
