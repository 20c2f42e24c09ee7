/*
 * Draggable view of one item, shown in an inventory slot or a loot slot. Setup shows the item's
 * picture and name, or hides the picture when the item is null. Dragging lifts the view onto the
 * canvas and moves it with the pointer. A slot that accepts the view calls DropOnSlot, which
 * parents the view to that slot and raises Dropped. If no slot accepts it, OnEndDrag returns the
 * view to its former parent and slot.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Inventory
{
    using Models;

    public class InventoryItemView : MonoBehaviour,
                                     IBeginDragHandler,
                                     IDragHandler,
                                     IEndDragHandler
    {
        public Item Item { get; private set; }

        [SerializeField] private Image picture;
        [SerializeField] private Text itemName;
        [SerializeField] private CanvasGroup canvasGroup;
        private Canvas canvas;
        private Transform parentToReturn;
        /// <summary>
        /// Set by DropOnSlot and cleared by OnEndDrag. The slot receives the drop before the drag
        /// ends, so this flag tells OnEndDrag not to undo the move.
        /// </summary>
        private bool dropped;
        public ItemSlot CurrentSlot;
        private ItemSlot previousSlot;
        public RectTransform RectTransform;
        public Action<InventoryItemView> Dropped;

        private void Awake()
        {
            canvas = FindObjectOfType<Canvas>();
        }

        public void Setup(Item item)
        {
            Item = item;

            if (item == null)
            {
                picture.gameObject.SetActive(false);
                itemName.text = "";
            }
            else
            {
                picture.gameObject.SetActive(true);
                picture.sprite = item.Picture;
                itemName.text = item.FullName;
            }

            gameObject.SetActive(true);
        }

        public void Disable()
        {
            Item = null;
            gameObject.SetActive(false);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            parentToReturn = transform.parent;
            // Reparenting to the canvas draws the view above the slots while it is dragged.
            transform.SetParent(canvas.transform);
            // Lets raycasts pass through the dragged view, so the slot under the pointer receives
            // the drop.
            canvasGroup.blocksRaycasts = false;
            previousSlot = CurrentSlot;
            CurrentSlot = null;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 localPointerPosition;
            // Converts the screen point into the canvas's local space with the canvas camera, then
            // back into world space, so the view stays under the pointer.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform, eventData.position, canvas.worldCamera, out localPointerPosition
            );
            transform.position = canvas.transform.TransformPoint(localPointerPosition);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (dropped)
            {
                dropped = false;
                return;
            }
            CurrentSlot = previousSlot;
            transform.SetParent(parentToReturn, false);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            canvasGroup.blocksRaycasts = true;
        }

        public void DropOnSlot(Transform parent, ItemSlot slot)
        {
            // Empties the slot the view came from, so that slot can accept drops again.
            previousSlot?.SetItemView(null);

            canvasGroup.blocksRaycasts = true;
            slot.SetItemView(this);
            dropped = true;
            transform.SetParent(parent, false);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            Dropped?.Invoke(this);

        }
    }
}
