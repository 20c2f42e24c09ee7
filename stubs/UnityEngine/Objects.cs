// Stand-in for Unity's object model (UnityEngine): not Unity. Only the members that the game's code
// calls, with Unity's rules for the object tree, Instantiate, Destroy and the MonoBehaviour lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        private static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Clone(source, map);
            foreach (var clone in map.Values)
                for (var type = clone.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(clone) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(clone, mapped);
            foreach (var transform in map.Values.OfType<Transform>())
                transform.children = transform.children.Select(c => (Transform)map[c]).ToList();
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = null;
            root.transform.SetParent(parent, false);
            return (T)map[original];
        }

        private static void Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = (GameObject)source.MemberwiseClone();
            map[source] = clone;
            clone.components = source.components.Select(c =>
            {
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = behaviour.active = false;
                return (Component)(map[c] = copy);
            }).ToList();
            foreach (var child in source.transform.children)
                Clone(child.gameObject, map);
        }

        public static void Destroy(Object target)
        {
            // The game destroys whole objects only.
            if (target is GameObject gameObject)
            {
                MarkDestroyed(gameObject);
                gameObject.transform.SetParent(null, false);
            }
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        public static T FindObjectOfType<T>() where T : Object => FindActive<T>().FirstOrDefault();

        // Components of active objects only, root by root.
        internal static IEnumerable<T> FindActive<T>() =>
            GameObject.roots.ToArray().SelectMany(r => r.transform.GetComponentsInChildren<T>(false));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(transform)
            .Where(t => includeInactive || t.gameObject.activeInHierarchy)
            .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        private static IEnumerable<Transform> Tree(Transform root) => root.children.SelectMany(Tree).Prepend(root);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, active;

        // Awake once, on first becoming active in the hierarchy; OnEnable each time it becomes active.
        internal void Refresh()
        {
            var now = !destroyed && gameObject.activeInHierarchy;
            if (now == active) return;
            active = now;
            if (!now) return;
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (active) Call("OnEnable");
        }

        internal void Call(string method)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null)
                {
                    found.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Refresh(this);
        }

        internal static void Refresh(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                behaviour.Refresh();
            foreach (var child in gameObject.transform.children.ToArray())
                Refresh(child.gameObject);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 TransformPoint(Vector3 point) => position + point;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!destroyed) GameObject.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            GameObject.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Camera : Behaviour { }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // No camera or projection: a screen point is a point on the canvas plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
