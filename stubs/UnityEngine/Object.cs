// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour. A destroyed object compares equal to null; Destroy takes effect at the end of the
// frame; Instantiate clones a GameObject with its children, components and their field values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName = string.Empty;
        [NonSerialized] internal bool destroyed;
        static int lastId;
        [NonSerialized] readonly int id = ++lastId;
        public int GetInstanceID() => id;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, (position, rotation));

        static Object Clone(Object original, (Vector3, Quaternion)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects can be copied in this stub, and a component or any other Object
            // throws NotSupportedException. Unity instead clones a component's whole GameObject
            // and returns the matching component.
            GameObject copy = Cloner.Clone(original as GameObject ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name));
            if (pose.HasValue) { copy.transform.position = pose.Value.Item1; copy.transform.rotation = pose.Value.Item2; }
            Cloner.AwakeAll(copy);
            return copy;
        }

        public static void Destroy(Object obj) { if (!(obj is null)) World.destroyQueue.Add(obj); }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            isAsset = World.loadingAsset;
            if (!isAsset) World.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void SetActiveSilently(bool value) => active = value;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && !isAsset) Cloner.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (!isAsset && activeInHierarchy) World.Awake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Inactive objects are searched here too, while Unity by default skips components on
        /// inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        /// <summary>
        /// Components on inactive children are included here, which Unity leaves out unless
        /// includeInactive is passed.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Only the exact name is matched here, while Unity also accepts a slash-separated
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => World.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Copies a GameObject tree; Unity copies serialized fields, so private ones of scripts keep their initial values.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetLocal(source.transform.localPosition, source.transform.localRotation, source.transform.localScale);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = go.Attach(c.GetType());
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                // A Material field gets a fresh copy here, while Unity's clone refers to the same
                // Material as the source.
                case Material m: return new Material(m);
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return v;
                case System.Collections.IList list when v.GetType().IsGenericType:
                    var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type type = v.GetType();
            if (type.IsClass && type.IsSerializable)
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return v;
        }

        internal static void AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) World.Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
        }
    }
}
