// Stand-in for the Unity engine (UnityEngine): yield instructions and the coroutine scheduler driven by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Waits this many seconds of scaled time (counted from the moment it is yielded, so one can be reused).
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A yield instruction that keeps the coroutine waiting while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    // Waits this many seconds of unscaled time (runs while timeScale is 0).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double waitUntil = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0) waitUntil = Time.unscaledTimeValue + waitTime;
                bool wait = Time.unscaledTimeValue < waitUntil - 1e-6;
                if (!wait) Reset();
                return wait;
            }
        }

        public override void Reset()
        {
            waitUntil = -1;
        }
    }

    // Progress of a background operation (here: a scene load done at the end of the frame).
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // A running coroutine.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;

        // What the coroutine waits for, and since which frame.
        internal object waitingFor;
        internal int waitFrame;
        internal double waitUntil;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co); // runs at once up to its first yield, as in Unity
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished) return; // stopped from inside

                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue; // the waiting parent goes on at once
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    // A nested routine (or a CustomYieldInstruction such as WWW) runs inside this one.
                    co.stack.Push(nested);
                    continue;
                }

                co.waitingFor = yielded;
                co.waitFrame = Engine.FrameCount;
                if (yielded is WaitForSeconds wait) co.waitUntil = Time.scaledTime + wait.seconds;
                return;
            }
        }

        private static bool IsReady(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _:
                    return Engine.FrameCount > co.waitFrame && Time.scaledTime >= co.waitUntil - 1e-6;
                default:
                    return Engine.FrameCount > co.waitFrame; // null and anything else: the next frame
            }
        }

        // Called once per frame after Update.
        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished) continue;
                if (co.owner.destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co)) Advance(co);
            }
            running.RemoveAll(c => c.finished);
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            co.stack.Clear();
            co.waitingFor = null;
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner) && co.methodName == methodName) Finish(co);
            }
        }

        // Finishing only marks the coroutine; it leaves the list at the next tick.
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner)) Finish(co);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) Finish(co);
            running.Clear();
        }
    }
}
