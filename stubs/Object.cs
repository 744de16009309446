// Stand-in for the Unity engine's API: objects, game objects, components and transforms.
// A destroyed object compares equal to null; Instantiate copies a whole hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        /// <summary>
        /// Copies the original's whole hierarchy with its components; fields that point into the
        /// copied hierarchy point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original is Component ? (original as Component).gameObject : original as GameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            // The copy keeps the original's name here, whereas Unity appends "(Clone)" to the name
            // of the root copy.
            GameObject copy = source.CopyTree(copies);
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in copies.Values)
            {
                if (o is Component)
                    (o as Component).Relink(copies);
            }
            PlayerLoop.Awaken(copy);
            return (T)copies[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component ? (target as Component).gameObject : target as GameObject;
            // A child's whole root hierarchy is marked as kept in this stub, whereas Unity applies
            // DontDestroyOnLoad only to root objects and just logs a warning for a child.
            g.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                T found = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            all.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                PlayerLoop.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.Awaken(this);
            return c;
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

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// This stub also searches inactive objects, including this one, whereas Unity's
        /// GetComponentInChildren without includeInactive returns only components on active
        /// GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// Finds an active object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.Find(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.layer = layer;
            copy.active = active;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component c in components)
            {
                if (!(c is Transform))
                    copies[c] = c.CopyFor(copy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copies).transform.SetParent(copy.transform, false);
            return copy;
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

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component CopyFor(GameObject owner)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // the copy shares any lists with the original; Unity's Instantiate copies only
            // serialized fields and gives the copy its own lists.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = false;
            copy.started = false;
            owner.components.Add(copy);
            return copy;
        }

        /// <summary>
        /// Points each field that refers into the copied hierarchy at its copy.
        /// </summary>
        internal void Relink(Dictionary<Object, Object> copies)
        {
            for (System.Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(this) as Object;
                    if (!ReferenceEquals(value, null) && copies.ContainsKey(value))
                        f.SetValue(this, copies[value]);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent == null ? point : parent.InverseTransformPoint(point);
            Vector3 d = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
