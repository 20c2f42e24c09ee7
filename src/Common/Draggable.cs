/*
 * Lets a UI element follow the pointer while dragged. At drag start the element moves under
 * DraggingParent and stops blocking raycasts. If DropOnSlot has run by drag end, the element stays
 * in its new parent; otherwise drag end puts it back under its old parent. The dropped flag, reset
 * at each drag start, is the only state linking these steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Common
{
    public class Draggable : MonoBehaviour, 
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private CanvasGroup canvasGroup;

        private Canvas canvas;
        [HideInInspector] public Transform DraggingParent;
        [HideInInspector] public Models.Item Item;
        private Transform parentToReturn;
        private Vector2 offset;
        private bool dropped;

        private void Awake()
        {
            canvas = FindObjectOfType<Canvas>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dropped = false;
            parentToReturn = transform.parent;
            transform.SetParent(DraggingParent);
            // Turned off so raycasts reach the slot below the item, letting that slot receive the
            // drop.
            canvasGroup.blocksRaycasts = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                canvas.transform as RectTransform,
                eventData.position,
                canvas.worldCamera,
                out Vector2 localPointerPosition);
            // Converts the screen point to canvas-local coordinates and then to world space, so
            // the element also follows the pointer on a canvas that uses a camera.
            rectTransform.position = canvas.transform.TransformPoint(localPointerPosition);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (dropped) return;
            transform.SetParent(parentToReturn, false);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            canvasGroup.blocksRaycasts = true;
        }

        public void DropOnSlot(Transform parent)
        {
            dropped = true;
            canvasGroup.blocksRaycasts = true;
            transform.SetParent(parent, false);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }
}
