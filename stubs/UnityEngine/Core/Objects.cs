// Stand-in for Unity's engine (Object, GameObject, components, behaviours, transforms), for the headless build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool destroyed; // gone: compares equal to null
        internal bool dying;     // Destroy was called: gone at the end of the frame

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : m_name; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else m_name = value; }
        }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            return Dead(x) ? Dead(y) : !Dead(y) && ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !Dead(exists);
        }

        public override bool Equals(object other)
        {
            return other == null || other is Object ? this == (Object)other : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Takes effect at the end of the frame (OnDestroy then).</summary>
        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        /// <summary>
        /// The body is empty, so nothing changes here; in Unity the object is moved out of the
        /// scene so that loading another scene does not destroy it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original) { return Prefabs.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return Prefabs.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Prefabs.Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Prefabs.Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene; // false for prefab templates: no messages, not in Host.Objects
        internal bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            components.Add(new Transform { m_go = this });
            if (inScene)
            {
                Host.objects.Add(this);
            }
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                        return false;
                }
                return true;
            }
        }

        /// <summary>Activating wakes the behaviours not yet awake; deactivating stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Host.Wake(this);
            else
                Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        /// <summary>Depth first from this object; inactive objects are skipped unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
            {
                if (includeInactive || child.gameObject.active)
                    Collect(child, includeInactive, list);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Awake runs inside, as in Unity, if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            Host.Wake(this);
            return c;
        }

        /// <summary>Adds without waking. A RectTransform replaces the Transform.</summary>
        internal Component Attach(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                    components[0] = new RectTransform { m_go = this }.Replace(transform);
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            components.Add(c);
            if (inScene)
                Host.Register(c);
            return c;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Only the object's own name is compared, so "Parent/Child" matches nothing unless an
            // object bears that exact name; Unity reads a name containing '/' as a path down the
            // hierarchy.
            return Host.objects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any string is taken as a tag, and one that no object carries gives an empty array;
            // Unity throws for a tag not defined in the project's tag list.
            return Host.objects.Where(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }

        public string tag
        {
            get { return m_go.tag; }
            set { m_go.tag = value; }
        }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it runs no OnEnable or OnDisable, which Unity calls when a
        /// behaviour on an active object is enabled or disabled.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.now + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            Host.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvoke(this, methodName);
        }

        /// <summary>Runs to its first yield at once; resumes on later frames (yield null, WWW) or a nested IEnumerator.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame; // the frame of its last yield
        internal bool done;
    }

    /// <summary>Positions ignore rotation: world = parent's world + parent's lossy scale * local.</summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Mul(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Mul(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Div(value - m_parent.position, m_parent.lossyScale); }
        }

        public Quaternion rotation
        {
            // The world rotation is the parent's Euler angles plus the local ones, which agrees
            // with Unity only when both turn about one shared axis (z in 2D, say); Unity
            // multiplies the quaternions.
            get { return m_parent == null ? localRotation : Quaternion.Euler(m_parent.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = m_parent == null ? value : Quaternion.Euler(value.eulerAngles - m_parent.rotation.eulerAngles); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Plain: adds the angles in either space.</summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // relativeTo is ignored: Unity turns about world axes for Space.World and composes
            // quaternions, so a turn on more than one axis ends differently there.
            localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Move(p, worldPositionStays);
            Host.Wake(gameObject);
        }

        internal void Move(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null)
                m_parent.children.RemoveAll(c => ReferenceEquals(c, this));
            m_parent = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
        }

        /// <summary>Takes the place of old in the hierarchy (AddComponent of a RectTransform).</summary>
        internal Transform Replace(Transform old)
        {
            m_parent = old.m_parent;
            if (m_parent != null)
                m_parent.children[m_parent.children.IndexOf(old)] = this;
            children = old.children;
            children.ForEach(c => c.m_parent = this);
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            old.destroyed = true;
            return this;
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    public class RectTransform : Transform
    {
    }
}
