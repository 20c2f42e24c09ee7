// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): not Unity.
// Nothing is drawn and nothing is raycast: Engine names the object that the pointer is on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine
{
    using System.Linq;

    /// <summary>
    /// Host-only: what Unity's player loop and input module do, driven by the host or a test.
    /// </summary>
    public static class Engine
    {
        /// <summary>Start, then Update, of every active MonoBehaviour.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = Object.FindActive<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(Live))
                behaviour.Call("Update");
            Input.pressed.Clear();
        }

        private static bool Live(MonoBehaviour behaviour) => behaviour.active && behaviour.enabled && !behaviour.destroyed;

        /// <summary>GetKeyDown answers true for the key during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void Click(GameObject target)
        {
            var data = new PointerEventData { position = target.transform.position };
            Handler<IPointerDownHandler>(target)?.OnPointerDown(data);
            Handler<IPointerUpHandler>(target)?.OnPointerUp(data);
            Handler<IPointerClickHandler>(target)?.OnPointerClick(data);
        }

        /// <summary>Drags an object to the target and drops it there; a null target drops it on nothing.</summary>
        public static void Drag(GameObject dragged, GameObject target)
        {
            var data = new PointerEventData
            {
                position = dragged.transform.position,
                pointerDrag = (Handler<IDragHandler>(dragged) as Component)?.gameObject
            };
            Handler<IBeginDragHandler>(data.pointerDrag)?.OnBeginDrag(data);
            if (target != null) data.position = target.transform.position;
            Handler<IDragHandler>(data.pointerDrag)?.OnDrag(data);
            if (target != null) Handler<IDropHandler>(target)?.OnDrop(data);
            Handler<IEndDragHandler>(data.pointerDrag)?.OnEndDrag(data);
        }

        // The nearest handler up the hierarchy, as Unity's ExecuteEvents finds it.
        private static T Handler<T>(GameObject target) where T : class
        {
            for (var transform = target == null ? null : target.transform; transform != null; transform = transform.parent)
            {
                var handler = transform.gameObject.GetComponent<T>();
                if (handler != null) return handler;
            }
            return null;
        }

        /// <summary>Destroys every object, for a fresh scene.</summary>
        public static void Clear()
        {
            foreach (var root in GameObject.roots.ToArray())
                Object.Destroy(root);
            Input.pressed.Clear();
        }
    }
}
