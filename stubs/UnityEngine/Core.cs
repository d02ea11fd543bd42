// A stand-in for the Unity engine's API, not the engine: only the members that this project calls,
// so that its scripts run outside Unity. Nothing is drawn, loaded or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // The object leaves its parent at once.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy removes the object after the current frame's updates. This stub only
            // detaches a GameObject, which stays alive, and leaves a component passed here
            // untouched.
            if (obj is GameObject go) go.transform.SetParent(null, false);
        }

        // Clones the object with its children and components. References into the original's tree
        // point at their copies.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = original.Clone(copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component source) CopySerializedFields(source, pair.Value, copies);
            }
            clone.transform.SetParent(parent, false);
            return clone;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    object value = field.GetValue(source);
                    field.SetValue(target, value is Object obj && copies.TryGetValue(obj, out Object copy) ? copy : value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform. In Unity, new GameObject gives a plain
            // Transform.
            transform = Attach(new RectTransform());
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Unity calls Awake and OnEnable on a component it adds; this stub calls neither.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        // Calls the method on every MonoBehaviour of the active tree, listed before the first call.
        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(false))
            {
                behaviour.GetType()
                    .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    ?.Invoke(behaviour, null);
            }
        }

        internal GameObject Clone(Dictionary<Object, Object> copies)
        {
            var clone = new GameObject(name) { active = active };
            copies[this] = clone;
            copies[transform] = clone.transform;
            foreach (Component component in components.Skip(1))
            {
                copies[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(copies).transform.SetParent(clone.transform, false);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() is T found) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays is ignored, and local values are always kept as if it were false.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling() => SetParent(parent, false);

        /// <summary>
        /// The angles are added straight onto localEulerAngles, so they can go negative or past
        /// 360. Unity composes the rotation as a quaternion and reports angles within 0 to 360.
        /// </summary>
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

        // A copy of the child list, so that children can be destroyed while it is enumerated.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        // The camera is not used: the local point is the screen point less the rect's screen position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint;
            for (Transform t = rect; t != null; t = t.parent)
            {
                localPoint -= ((RectTransform)t).anchoredPosition;
            }
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public static class JsonUtility
    {
        // Sets each public or [SerializeField] field that the JSON object names.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                FieldInfo field = objectToOverwrite.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType));
                }
            }
        }
    }

    // Time, Input and Screen hold what the host sets.
    public static class Time
    {
        public static float deltaTime { get; set; }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }
}
