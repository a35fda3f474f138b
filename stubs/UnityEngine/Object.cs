// Stand-in for UnityEngine (the Unity engine, a host that is not rebuilt here): the object model.
// Plain and in memory; keeps the rules of Unity's that the game's scripts rely on (see shared/DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_lastId;
        internal readonly int m_id = ++s_lastId;
        internal bool m_destroyed;
        private string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // a destroyed object counts as null, as in Unity
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            EngineHost.MarkDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.m_keep = true;
        }

        public static Object Instantiate(Object original)
        {
            return EngineHost.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = EngineHost.Clone(original);
            Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineHost.s_objects)
            {
                if (!go.m_destroyed && go.activeInHierarchy)
                    found.AddRange(go.Components<T>());
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_asset;
        internal bool m_keep;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_asset = EngineHost.BuildingAssets;
            AddComponentRaw(typeof(Transform));
            if (!m_asset)
                EngineHost.s_objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is taken as a tag here, and FindGameObjectsWithTag gives an empty array
            // for one never set, while Unity throws for a tag that is not defined in the project's
            // tag list.
            set { m_tag = value; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return m_active && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            m_active = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType);
            EngineHost.Refresh(this);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour && !m_asset)
                EngineHost.s_behaviours.Add((MonoBehaviour)c);
            return c;
        }

        internal IEnumerable<T> Components<T>()
        {
            foreach (Component c in m_components.ToArray())
            {
                if (!c.m_destroyed && c is T)
                    yield return (T)(object)c;
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (T c in Components<T>())
                return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                found.AddRange(Components<T>());
                foreach (Transform child in transform)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.s_objects)
            {
                // A name with a slash is compared whole here, while Unity's Find treats it as a
                // path down the hierarchy.
                if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineHost.s_objects)
            {
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy)
                    found.Add(go);
            }
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        // the shortcuts of Unity 4
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                EngineHost.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal bool m_live;

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddTimer(this, methodName, time);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Quaternion m_rotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        // transforms compose by translation only
        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = ReferenceEquals(m_parent, null) ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_rotation; }
            // The rotation is stored as given and never combined with the parent's, so it serves
            // as both world and local rotation, while in Unity a child's world rotation follows
            // its parent.
            set { m_rotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_rotation.eulerAngles; }
            set { m_rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        internal Vector3 lossyScale
        {
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Transform root
        {
            get { return ReferenceEquals(m_parent, null) ? this : m_parent.root; }
        }

        // setting the parent keeps the world position
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                if (!ReferenceEquals(m_parent, null))
                    m_parent.m_children.Remove(this);
                m_parent = value;
                if (!ReferenceEquals(value, null))
                    value.m_children.Add(this);
                // Only the world position is kept: localScale stays as it was, so lossyScale
                // changes with the new parent, whereas Unity changes localScale (and local
                // rotation) to keep the world values.
                position = world;
                EngineHost.Refresh(gameObject);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.FindAll(t => !t.m_destroyed).GetEnumerator();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so AddComponent adds no required components, unlike Unity,
        /// which adds them along with the component.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
