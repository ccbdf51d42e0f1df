// Stand-in for the engine, not the engine: its objects, components, behaviours and transforms,
// written from the calls that src/ makes. Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => id;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        // A destroyed object counts as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Host.Clone(original as GameObject ?? ((Component)(Object)original).gameObject, copies);
            copy.name += "(Clone)";
            Host.Refresh(copy);
            return (T)copies[original];
        }

        // Carried out at the end of the current frame.
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);

        /// <summary>
        /// Marks the whole root as kept even when the target is a child, unlike Unity, which keeps
        /// only root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).root.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        bool activeInHierarchy => activeSelf && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy);

        internal GameObject root => ReferenceEquals(transform.parent, null) ? this : transform.parent.gameObject.root;

        // In the scene, active and not destroyed: only such objects get messages.
        internal bool live => !destroyed && activeInHierarchy && !root.prefab;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                Transform old = transform;
                if (!ReferenceEquals(old, null))
                {
                    components.Remove(old);
                    t.SetParent(old.parent);
                    old.SetParent(null);
                    t.position = old.position;
                }
                transform = t;
                components.Insert(0, t);
            }
            else
                components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Attach((T)Activator.CreateInstance(typeof(T), true));
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Itself first, then its children, depth first.
        public T[] GetComponentsInChildren<T>() => Host.Tree(this).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                foreach (T c in t.gameObject.components.OfType<T>())
                    return c;
            return default;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Host.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Plain fields: changing rotation or localScale turns or resizes nothing else, unlike
        /// Unity, where children follow their parent's rotation and scale.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Children move with their parent.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 step = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                    child.position += step;
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            // With worldPositionStays false the old position is only offset by the parent's
            // position, ignoring the parent's rotation and scale, which Unity applies to the kept
            // local position.
            if (!worldPositionStays && !ReferenceEquals(parent, null))
                position += parent.position;
        }

        // In local space: the rotation applies.
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
