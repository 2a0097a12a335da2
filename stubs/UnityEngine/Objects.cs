// A stand-in for the Unity engine: objects, components, transforms and the message methods that Unity
// sends to scripts. Unity can't run here; this lets the project's scripts run, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The name is copied once here, unlike Unity, where a component's name always is its game
    /// object's name, so renaming the object later leaves its components with the old name in this
    /// stub.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Clones the object with its children and components. Fields that Unity serializes (public and
        /// [SerializeField]) are copied, and references into the cloned hierarchy lead to the clones.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component) original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, clones);
            foreach (KeyValuePair<Object, Object> pair in clones.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                                                               | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof (SerializeField)))
                        {
                            object value = field.GetValue(pair.Key);
                            Object clone;
                            if (value is Object && clones.TryGetValue((Object) value, out clone))
                            {
                                value = clone;
                            }
                            // Values that are not objects of the cloned hierarchy, lists and
                            // arrays among them, are set as the same reference on the clone,
                            // unlike Unity, which gives the clone its own copies of serialized
                            // lists and arrays.
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.UpdateLive();
            return clones[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            // The clone keeps the source's name, unlike Unity, which adds "(Clone)" to the name of
            // the root it instantiates.
            var copy = new GameObject(source.name) {live = false, layer = source.layer, tag = source.tag};
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                clones[component] = copy.Attach(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, copy.transform, clones);
            }
            copy.isActive = source.isActive;
            return copy;
        }

        /// <summary>
        /// Destroys at once (Unity waits for the end of the frame); OnDestroy is sent to awoken scripts.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            obj.destroyed = true;
            var gameObject = obj as GameObject;
            if (gameObject == null)
            {
                var component = (Component) obj;
                component.gameObject.components.Remove(component);
                if (component.awoken)
                {
                    component.Send("OnDestroy");
                }
                return;
            }
            gameObject.live = false;
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                Destroy(component);
            }
            if (gameObject.transform.parent != null)
            {
                gameObject.transform.parent.children.Remove(gameObject.transform);
            }
            GameObject.all.Remove(gameObject);
        }

        /// <summary>
        /// Keeps the object's root when Application.LoadLevel leaves the scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? ((Component) target).gameObject;
            gameObject.transform.Root().gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        /// <summary>
        /// Whether the object was last seen active in the hierarchy; becoming so sends Awake and OnEnable.
        /// </summary>
        internal bool live = true;
        internal bool kept;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform) Attach(typeof (Transform));
            all.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get { return isActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            isActive = value;
            UpdateLive();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof (T));
        }

        /// <summary>
        /// Adds first the components that the type's [RequireComponent] names and the object lacks.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof (RequireComponent), true))
            {
                if (GetComponent(require.type) == null)
                {
                    AddComponent(require.type);
                }
            }
            Component component = Attach(type);
            if (live)
            {
                component.Activate();
            }
            return component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T) GetComponent(typeof (T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Only a change to live sends messages, and only Awake and OnEnable: an object going
        /// inactive or being destroyed gets no OnDisable here, unlike Unity, which sends OnDisable
        /// to its enabled behaviours.
        /// </summary>
        internal void UpdateLive()
        {
            bool now = activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (Component component in components.ToArray())
                {
                    if (live && !component.destroyed)
                    {
                        component.Activate();
                    }
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.UpdateLive();
            }
        }

        internal void Collect<T>(List<T> found)
        {
            if (activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform)
                {
                    child.gameObject.Collect(found);
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            gameObject.Collect(found);
            return found.ToArray();
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            var behaviour = this as Behaviour;
            if (behaviour != null && behaviour.enabled && !destroyed && gameObject.live)
            {
                Send("OnEnable");
            }
        }

        /// <summary>
        /// Calls the message method of that name, even when private or declared on a base class.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public
                                                            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which does so on an active object.
        /// </summary>
        public bool enabled = true;

        internal bool Running
        {
            get { return enabled && !destroyed && gameObject.live; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position and rotation relative to the parent; scale is kept but not applied to the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        /// <summary>
        /// Setting it keeps the world position and rotation, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
                gameObject.UpdateLive();
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation*localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation)*(value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation*localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation)*value; }
        }

        public Vector3 forward
        {
            get { return rotation*Vector3.forward; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform Find(string name)
        {
            // Matches only direct children by their exact name, unlike Unity, which also takes a
            // path such as "a/b" to reach deeper children.
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        internal Transform Root()
        {
            return parent == null ? this : parent.Root();
        }

        /// <summary>
        /// Runs over a copy, so children may be destroyed or moved on the way.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
