// Part of the plain stand-in of the Unity engine: Object (identity, null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Every object made so far in creation order; destroyed ones are skipped and dropped at the end of a frame.
        internal static readonly List<Object> Live = new List<Object>();
        // Destroy(obj, t): objects waiting for the end of the frame at which their time (scaled) has come.
        internal static readonly List<KeyValuePair<Object, double>> PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static int nextId;

        private int instanceId;
        private string objectName = "";
        internal bool destroyed;

        public Object()
        {
            Register();
        }

        internal void Register()
        {
            instanceId = ++nextId;
            Live.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        /// <summary>
        /// A non-Object argument becomes null through the cast, so a destroyed object counts as
        /// equal to it here. Unity returns false for any argument that is not null and not a
        /// UnityEngine.Object.
        /// </summary>
        public override bool Equals(object other) { return Compare(this, other as Object); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsNull(Object o) { return (object) o == null || o.destroyed; }

        private static bool Compare(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object x, Object y) { return Compare(x, y); }
        public static bool operator !=(Object x, Object y) { return !Compare(x, y); }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T) Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T) Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T) Clone(original, null, true, position, rotation);
        }

        // A GameObject (or a component's GameObject) is cloned with its components' serialized fields
        // and its children; references into the cloned hierarchy point to the clones. Awake/OnEnable
        // run once the whole clone is in place (if it is active), Start before its first Update.
        private static Object Clone(Object original, Transform parent, bool atPosition, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = CreateRaw(original.GetType());
                map[original] = copy;
                SerializedFields.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Awaken(so);
                return copy;
            }

            GameObject root = CloneShell(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) SerializedFields.CopyFields(pair.Key, pair.Value, map);
            }

            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (atPosition)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }

            FinishBuilding(root);
            if (root.activeInHierarchy) Lifecycle.PropagateActive(root, true);
            return map[original];
        }

        private static GameObject CloneShell(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] {typeof(RectTransform)} : Type.EmptyTypes, true);
            map[source] = go;
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            Transform from = source.transform, to = go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour) copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }

            foreach (Transform child in from.children)
            {
                CloneShell(child.gameObject, map).transform.SetParent(to, false);
            }

            return go;
        }

        private static void FinishBuilding(GameObject go)
        {
            go.building = false;
            foreach (Transform child in go.transform.children) FinishBuilding(child.gameObject);
        }

        // An instance of the type, with its constructor if it has one without parameters.
        internal static Object CreateRaw(Type type)
        {
            var o = (Object) SerializedFields.New(type);
            if (o.instanceId == 0) o.Register();
            return o;
        }

        #endregion

        #region Destroy

        // The object goes at the end of the frame (after t seconds of scaled time, if given).
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        internal static void DestroyDue()
        {
            var due = new List<Object>();
            PendingDestroy.RemoveAll(p =>
            {
                if (p.Value > Time.s_Time + 1e-6) return false;
                due.Add(p.Key);
                return true;
            });
            foreach (Object o in due) DestroyNow(o);
        }

        // Destroys now: OnDisable (if enabled) and OnDestroy (if awoken) of the behaviours, the
        // children with their object.
        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b) Lifecycle.Disable(b);
                foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken) Messages.Send(b, "OnDestroy");
                go.transform.Detach();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) MarkDestroyed(c);
                    MarkDestroyed(g);
                }
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }

                if (component is Behaviour b)
                {
                    Lifecycle.Disable(b);
                    if (b.awoken) Messages.Send(b, "OnDestroy");
                }

                component.gameObject?.components.Remove(component);
                MarkDestroyed(component);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Messages.Send(obj, "OnDisable");
                    Messages.Send(obj, "OnDestroy");
                }

                MarkDestroyed(obj);
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }

        private static void MarkDestroyed(Object o)
        {
            o.destroyed = true;
            if (o is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Coroutines.CancelInvokes(mb, null);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            go.sceneName = GameObject.DontDestroyScene;
        }

        #endregion

        #region Find

        // The first/all loaded objects of the type; objects of inactive GameObjects are left out.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Live)
            {
                if (o is T t && IsActiveObject(o)) return t;
            }

            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in Live)
            {
                if (o is T t && IsActiveObject(o)) found.Add(t);
            }

            return found.ToArray();
        }

        private static bool IsActiveObject(Object o)
        {
            if (o.destroyed) return false;
            if (o is GameObject go) return go.activeInHierarchy && !go.building;
            if (o is Component c) return c.gameObject != null && c.gameObject.activeInHierarchy && !c.gameObject.building;
            return true;
        }

        #endregion
    }
}
