// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform): only the members that src/ and player/ call, doing what Unity does with them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string objectName;
        [NonSerialized] internal readonly int instanceId = Host.NextId();

        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the original's whole object; references to objects inside it point to the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.CloneHierarchy(copies);
            foreach (var pair in copies.Where(p => p.Key is Component))
            {
                Host.CopyFields((Component)pair.Key, (Component)pair.Value, copies);
            }

            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            return (T)copies[original];
        }

        /// <summary>
        /// The first active component of type T in the scene; prefabs are not searched.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.SceneComponents().Where(c => c.gameObject.activeInHierarchy).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Frees an asset made at run time (src/ destroys only audio clips); here the garbage
        /// collector holds its memory, so there is nothing more to free.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] private bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Active in the scene of a woken host: only such objects run.
        /// </summary>
        internal bool IsLive => Host.IsWoken && activeInHierarchy && !transform.Root.gameObject.isPrefab;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inRoots)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inRoots)
            {
                Host.Roots.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.requiredType) == null)
                {
                    AddComponent(required.requiredType);
                }
            }

            var component = Construct(type);
            component.gameObject = this;
            components.Add(component);
            if (IsLive && component is Behaviour behaviour)
            {
                Host.Wake(behaviour);
            }

            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Components of this object and its descendants, depth first, active objects only.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Subtree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }

            bool wasLive = IsLive;
            active = value;
            Host.LivenessChanged(this, wasLive);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method on every component of this object that has it; inactive objects get
        /// nothing.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }

            foreach (var component in components.ToList())
            {
                Host.Call(component, methodName, value);
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            foreach (var go in Subtree().ToList())
            {
                go.SendMessage(methodName, null, options);
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var go in child.gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Builds a component through its non-public constructor, its type initialized first, as a
        /// scene load does; Application.dataPath may not be read meanwhile.
        /// </summary>
        private static Component Construct(Type type)
        {
            Host.IsConstructing = true;
            try
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Host.IsConstructing = false;
            }
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name, false) { active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (var component in components.Where(c => c != transform))
            {
                var componentCopy = Construct(component.GetType());
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }

            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.CloneHierarchy(copies);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }

            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;

        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// What the screen dump shows of this component; null for nothing.
        /// </summary>
        internal virtual string Describe()
        {
            return null;
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Vector3 position => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            bool wasLive = gameObject.IsLive;
            if (parentTransform == null)
            {
                Host.Roots.Remove(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }

            Attach(newParent, wasLive);
        }

        /// <summary>
        /// Puts a detached object under newParent, or at the scene root for null.
        /// </summary>
        internal void Attach(Transform newParent, bool wasLive = false)
        {
            parentTransform = newParent;
            if (newParent == null)
            {
                Host.Roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }

            Host.LivenessChanged(gameObject, wasLive);
        }

        /// <summary>
        /// From this transform's space to world space (position and scale; there is no rotation).
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 offset = inParent - localPosition;
            return new Vector3(offset.x / localScale.x, offset.y / localScale.y, offset.z / localScale.z);
        }
    }

    /// <summary>
    /// Every object here has one: a size centred on its position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
