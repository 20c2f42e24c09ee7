/*
 * Shows one character's resume card and lets the player attach an inventory item to it. Setup
 * fills the card from the character and player and stores Character. Items arrive in two ways:
 * SetItem builds a new view from the prefab without notifying anyone, while a drop through the
 * Dropped callback takes the dragged view and invokes Approved with Character and the item. Hide
 * deactivates the card and destroys the current item view.
 */
using System;
using UI.Common;
using UI.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Resumes {
    public class ResumeView : ItemSlot
    {
        [SerializeField] private Image picture;
        [SerializeField] private Text characterName;
        [SerializeField] private Text missionType;
        
        [Header("Info")]
        [SerializeField] private Text proficiencies;
        [SerializeField] private Text culture;
        [SerializeField] private Text dungeons;
        
        [Header("Item")]
        [SerializeField] private DraggableSlot slot;
        [SerializeField] private ItemSlot itemContainer;
        [SerializeField] private Text itemLabel;
        [SerializeField] private Text itemName;
        [SerializeField] private InventoryItemView itemViewPrefab;
        
        [SerializeField] private Text unlockText;

        public Action<Models.Character, Models.Item> Approved;
        public Models.Character Character { get; private set; }
        
        private InventoryItemView curItemView;
        private void Awake() {
            // Routes drops on this slot to OnItemDropped from the moment the object awakes.
            Dropped = OnItemDropped;
        }

        public void Setup(Models.Character character, Models.Player player, bool changedLevel) {
            Character = character;
            
            picture.sprite = character.Picture;
            characterName.text = character.Name;
            missionType.text = character.MissionType.ToString();

            proficiencies.text = character.GetFormattedProficiencies(player);
            culture.text = character.GetFormattedCultures(player);
            dungeons.text = character.GetFormattedDungeons(player);

            // Puts the item area back in its empty state: the placeholder label shows and the item
            // name is hidden.
            itemLabel.enabled = true;
            itemName.enabled = false;

            // Without the else branch, unlock text from an earlier character would stay on the
            // card.
            if (changedLevel) {
                unlockText.text = "Learned new words from " + character.Race + ": "
                                  + string.Join(", ", player.GetLevelWords(character.Race)) + ".";
            }
            else unlockText.text = "";
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // Destroys whichever view SetItem or the last drop placed in the container.
            if (curItemView != null) Destroy(curItemView.gameObject);
        }

        /// <summary>
        /// Unlike a drop, this shows no item name and never invokes Approved.
        /// </summary>
        public void SetItem(Models.Item item) {
            curItemView = InstantiateItemView(item, itemContainer.transform);
            itemLabel.enabled = false;
            itemName.enabled = false;
        }

        private InventoryItemView InstantiateItemView(Models.Item item, Transform parent) {
            var obj = Instantiate(itemViewPrefab, parent);
            obj.Setup(item);
            obj.RectTransform.sizeDelta = new Vector2(170, 200);

            // Setting both anchors to (0.5, 0.5) keeps the fixed 170 by 200 view centred in the
            // container.
            obj.RectTransform.anchorMin = obj.RectTransform.anchorMax = Vector2.one / 2f;
            return obj;
        }

        /// <summary>
        /// The name is read from the dropped view before DropOnSlot moves it into the container.
        /// Approved fires last, with the Character stored by Setup.
        /// </summary>
        private void OnItemDropped(InventoryItemView itemView) {
            curItemView = itemView;
            itemLabel.enabled = false;
            itemName.enabled = true;
            itemName.text = itemView.Item.FullName;
            itemView.DropOnSlot(itemContainer.transform, itemContainer);
            Approved?.Invoke(Character, itemView.Item);
        }
    }
}
