// Stand-in for the engine's object model (Object, GameObject), written from what the game calls.
// Names, tags, layers, active state, components, Find by name, path and tag, and the engine's
// "destroyed equals null" comparison are real; the frame loop and scenes live in EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { EngineHost.DontDestroyOnLoad(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Instantiate(original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        // The array is of the type asked, as the engine's, so "as GameObject[]" holds; GameObjects are found too.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = type == typeof(GameObject) ? EngineHost.SceneObjects().Where(g => g.activeInHierarchy).ToList<Object>() : EngineHost.FindComponents(type).ToList<Object>();
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.FindComponents(typeof(T)).Cast<T>().ToArray(); }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// The type is given by its short name here, while the engine's Object.ToString writes the
        /// full name with namespace, such as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        // Not in a scene: a prefab or Inspector reference the host made as a blank placeholder.
        internal bool isAsset;
        internal bool placeholder;
        internal bool keepOnLoad;
        Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // A new object gets a RectTransform here, while the engine gives a plain Transform to
            // any object not made as a UI element, so code that checks for RectTransform finds it
            // on every object in this stub.
            ownTransform = new RectTransform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (!asset) EngineHost.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!selfActive || isAsset) return false;
                Transform p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            var before = EngineHost.ActiveState(this);
            selfActive = value;
            EngineHost.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(ownTransform)) return ownTransform;
            var c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            if (placeholder) EngineHost.SetUpPrefabPart(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A placeholder stands in for a prefab: it holds whatever script, art or layout part is
            // asked of it, though no physics part.
            if (placeholder && !EngineHost.IsPhysics(type) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return AddComponent(type);
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray(); }

        internal List<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            if (!includeInactive && !selfActive) return found;
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in ownTransform)
                found.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
            return found;
        }

        public void SendMessage(string methodName) { EngineHost.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, value, true); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in EngineHost.SceneObjects())
                    if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined just finds nothing in this stub, unlike the engine, which
        /// throws an exception for an unknown tag; FindGameObjectsWithTag below behaves the same
        /// way.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return EngineHost.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }
}
