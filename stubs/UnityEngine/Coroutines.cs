// Part of the plain stand-in of the Unity engine: coroutines, yield instructions, AsyncOperation and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines as Coroutine records, each with a stack of nested enumerators: Start drives
    /// a new routine at once until its first wait, and Step moves the top enumerator, pushes any
    /// yielded IEnumerator (a CustomYieldInstruction included) and pops finished ones.
    /// EngineHost.Frame calls Resume after FixedUpdate, after Update and at the end of the frame;
    /// there Ready decides whether a wait is over, and the routine is stepped again. Stop only
    /// marks records done, and Resume removes them. Invoke timers live in their own list:
    /// RunInvokes calls each due method through Messages and moves a repeating timer's due time on
    /// by its interval.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded as a nested routine: it waits a frame at a time while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    // A coroutine that yields it resumes in the first frame after isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public virtual bool isDone => done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int waitFrame;
        internal double resumeTime;
        internal bool done;
    }

    internal static class Coroutines
    {
        private sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float repeat;
            internal bool cancelled;
        }

        private static readonly List<Coroutine> Running = new List<Coroutine>();
        private static readonly List<Timer> Timers = new List<Timer>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null!");
                return null;
            }

            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            var c = new Coroutine {owner = owner, routine = routine, methodName = methodName};
            c.stack.Push(routine);
            Running.Add(c);
            Step(c);
            return c;
        }

        // Runs the routine (and the routines it yields, nested) until it yields something to wait for or ends.
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }

                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }

                c.waitingFor = yielded;
                c.waitFrame = Time.frameCount;
                if (yielded is WaitForSeconds w) c.resumeTime = Time.s_Time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds _:
                    return Time.s_Time >= c.resumeTime - 1e-6;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        // Resumes the routines whose wait is over: after FixedUpdate those waiting for it, after
        // Update the others (a wait begun this frame ends no sooner than the next), at the end of
        // the frame those waiting for it.
        internal static void Resume(bool fixedUpdate, bool endOfFrame)
        {
            foreach (Coroutine c in Running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed)
                {
                    c.done = true;
                    continue;
                }

                bool ready = endOfFrame ? c.waitingFor is WaitForEndOfFrame
                    : fixedUpdate ? c.waitingFor is WaitForFixedUpdate && Time.frameCount > c.waitFrame
                    : !(c.waitingFor is WaitForEndOfFrame) && !(c.waitingFor is WaitForFixedUpdate) && Time.frameCount > c.waitFrame && Ready(c);
                if (!ready) continue;
                c.waitingFor = null;
                Step(c);
            }

            Running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in Running)
            {
                if (c.owner == (object) owner && which(c)) c.done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Timers.Add(new Timer {owner = owner, method = method, due = Time.s_Time + time, repeat = repeat});
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Timer t in Timers)
            {
                if (t.owner == (object) owner && (method == null || t.method == method)) t.cancelled = true;
            }
        }

        // The Invoke timers due by now (a repeating one at most once a frame).
        internal static void RunInvokes()
        {
            foreach (Timer t in Timers.ToArray())
            {
                if (t.cancelled || t.owner.destroyed || Time.s_Time < t.due - 1e-6) continue;
                if (t.repeat > 0f) t.due += t.repeat;
                else t.cancelled = true;
                CallTimer(t.owner, t.method);
            }

            Timers.RemoveAll(t => t.cancelled || t.owner.destroyed);
        }

        private static void CallTimer(MonoBehaviour owner, string method)
        {
            var m = Messages.Find(owner.GetType(), method, null);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }

            Messages.Call(owner, m, null);
        }

        internal static void Reset()
        {
            Running.Clear();
            Timers.Clear();
        }
    }
}
