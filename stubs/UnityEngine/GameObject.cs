// Part of the plain stand-in of the Unity engine: GameObject (components, active state, tag, messages, scene).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        internal readonly List<Component> components = new List<Component>();
        private Transform cachedTransform;
        private bool active = true;
        // While Instantiate puts a clone together: no messages until it is complete.
        internal bool building;
        // The scene of a root object (children are in their root's scene).
        internal string sceneName;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components) : this(name, components, false) { }

        internal GameObject(string name, Type[] components, bool building)
        {
            this.building = building;
            this.name = name;
            sceneName = SceneManager.activeSceneName;
            bool rect = Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t));
            Attach(rect ? new RectTransform() : new Transform());
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;
        public Transform transform => cachedTransform;
        public Scene scene => new Scene(transform.root.gameObject.sceneName);

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) { return this.tag == tag; }

        // Activation and deactivation reach the behaviours of this object and of its children that
        // are active themselves: Awake (once) and OnEnable, or OnDisable; deactivation stops coroutines.
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!building && was != activeInHierarchy) Lifecycle.PropagateActive(this, !was);
        }

        #region Components

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t)
            {
                if (cachedTransform != null) t.TakeOver(cachedTransform);
                if (components.Count > 0) components[0] = t;
                else components.Add(t);
                cachedTransform = t;
                return;
            }

            components.Add(c);
            if (c is Behaviour b) Lifecycle.All.Add(b);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        // Components named by the script's [RequireComponent] come first; the serialized fields are
        // as a scene leaves them (see SerializedFields.FillNulls); on an active object the new
        // behaviour gets Awake and OnEnable at once.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) Attach(new RectTransform());
                return transform;
            }

            if (!building)
            {
                foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in new[] {require.m_Type0, require.m_Type1, require.m_Type2})
                {
                    if (required != null && !required.IsAbstract && typeof(Component).IsAssignableFrom(required) && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            var c = (Component) CreateRaw(componentType);
            if (!building) SerializedFields.FillNulls(c);
            Attach(c);
            if (!building && c is Behaviour b && activeInHierarchy) Lifecycle.Activate(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }

            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }

            return found.ToArray();
        }

        // Depth first over this object and its children; inactive objects only with includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }

            return default(T);
        }

        #endregion

        #region Messages

        // Calls the method of that name (public or not, with no parameter or one that takes value) on
        // every behaviour of this object, enabled or not; nothing is sent to an inactive object.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is Behaviour && !c.destroyed && Messages.SendWithValue(c, methodName, value)) received = true;
                }
            }

            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion
    }
}
