// Part of the plain stand-in of the Unity engine: MonoBehaviour, the life cycle of behaviours and the messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield at once; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }

            var routine = (IEnumerator) method.Invoke(this, method.GetParameters().Length == 1 ? new[] {value} : null);
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }

        // The method (public or not, no parameters) is called after time seconds of scaled time,
        // then every repeatRate seconds; it goes on while the behaviour is disabled or inactive.
        public void Invoke(string methodName, float time) { Coroutines.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Coroutines.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Coroutines.CancelInvokes(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    // The order of Unity's messages to behaviours.
    internal static class Lifecycle
    {
        // Every behaviour in the order it was added (destroyed ones dropped at the end of a frame).
        internal static readonly List<Behaviour> All = new List<Behaviour>();
        private static readonly List<Behaviour> PendingStart = new List<Behaviour>();

        // The object is active: Awake once, then OnEnable if the behaviour is enabled.
        internal static void Activate(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
            }

            if (b.m_Enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.live = true;
            Messages.Send(b, "OnEnable");
            if (!b.started && !b.startQueued)
            {
                b.startQueued = true;
                PendingStart.Add(b);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Messages.Send(b, "OnDisable");
        }

        // The object (and so its active children) became active or inactive in the hierarchy.
        internal static void PropagateActive(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || go.activeInHierarchy != active) return;
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active)
                {
                    Activate(b);
                }
                else
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }

            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && child.parent == go.transform) PropagateActive(child.gameObject, active);
            }
        }

        // Start of every behaviour enabled since, before its first Update (also those enabled by a Start).
        internal static void RunStarts()
        {
            while (PendingStart.Count > 0)
            {
                Behaviour[] batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || !b.live || b.started) continue;
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
        }

        // FixedUpdate, Update or LateUpdate of every started behaviour that is enabled on an active object.
        internal static void Broadcast(string message)
        {
            foreach (Behaviour b in All.ToArray())
            {
                if (b.live && b.started && !b.destroyed) Messages.Send(b, message);
            }
        }

        internal static void Compact()
        {
            All.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            All.Clear();
            PendingStart.Clear();
        }
    }

    // Message methods (public or not, also inherited) found by name and cached per type.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> Cache = new Dictionary<(Type, string), MethodInfo[]>();

        private static MethodInfo[] Methods(Type type, string name)
        {
            if (Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
                }
            }

            return Cache[(type, name)] = list.ToArray();
        }

        // The method to call with value (a parameter that takes it) or without (no parameters).
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
            }

            return value != null ? one ?? none : none ?? one;
        }

        internal static void Send(object target, string name)
        {
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    Call(target, m, null);
                    return;
                }
            }
        }

        internal static bool SendWithValue(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value);
            if (m == null) return false;
            Call(target, m, m.GetParameters().Length == 1 ? new[] {value} : null);
            return true;
        }

        // A method that returns IEnumerator runs as a coroutine (IEnumerator Start); an exception is
        // logged (as Unity does) and the frame goes on.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
