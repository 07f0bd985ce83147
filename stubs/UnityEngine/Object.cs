// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject). The engine does not run here: objects, their components and their lifetime are
// kept in memory, and EngineStandIn runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        internal bool isDestroyed;

        /// <summary>
        /// The object's name.
        /// </summary>
        public virtual string name { get; set; }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
            {
                return IsNull(x) && IsNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.isDestroyed;
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Destroys the object at the end of the frame in which t seconds have passed.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            EngineStandIn.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Clones the object with its components and children, named with "(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Keeps the object across scene loads; this stand-in never unloads a scene's objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    /// <summary>
    /// An object in the hierarchy, holding components.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            All.Add(this);
        }

        /// <summary>
        /// The object's Transform (a RectTransform once one is added).
        /// </summary>
        public Transform transform { get; internal set; }

        public int layer { get; set; }

        public string tag { get; set; }

        public bool activeSelf { get; private set; }

        /// <summary>
        /// Active itself and under active parents.
        /// </summary>
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Runs the component's constructor, then its Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            if (component is RectTransform rectTransform)
            {
                transform.MoveTo(rectTransform);
                components[components.IndexOf(transform)] = rectTransform;
                transform = rectTransform;
            }
            else
            {
                components.Add(component);
            }
            EngineStandIn.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// An active object by name, or by a '/' path from a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var root in All.Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                if (parts.Length == 1)
                {
                    var found = root.FindActive(parts[0]);
                    if (found != null)
                    {
                        return found;
                    }
                }
                else if (root.name == parts[0])
                {
                    var found = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        private GameObject FindActive(string objectName)
        {
            if (!activeSelf)
            {
                return null;
            }
            if (name == objectName)
            {
                return this;
            }
            foreach (var child in transform.children)
            {
                var found = child.gameObject.FindActive(objectName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A unit-sized primitive at the origin.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            return new GameObject(type.ToString());
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(parent == null ? name + "(Clone)" : name) { layer = layer, tag = tag, activeSelf = activeSelf };
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            clone.transform.SetParent(parent, false);
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(clone.transform);
            }
            foreach (var component in clone.components.ToList())
            {
                EngineStandIn.Call(component, "Awake");
            }
            return clone;
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject?.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// A component that can be turned on and off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A scripted component; EngineStandIn.RunFrame calls its Start, Update and OnRenderImage.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool isStarted;
    }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
