// Stand-in for Unity's coroutine scheduler and yield instructions (UnityEngine): YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal double waitUntil = double.NegativeInfinity;
        internal bool waitEndOfFrame;
        internal Coroutine waitFor;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner == null || !owner.gameObject.activeInHierarchy || owner.gameObject.isTemplate)
            {
                Debug.LogError("no coroutine on an inactive object: " + (owner == null ? "null" : owner.name));
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        private static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.waitEndOfFrame = false;
            co.waitUntil = double.NegativeInfinity;
            while (!co.done)
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    return;
                }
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
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Time.frameCount;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    co.waitUntil = Time.timeD + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.waitEndOfFrame = true;
                }
                else if (y is Coroutine)
                {
                    co.waitFor = (Coroutine)y;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.waitEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (co.waitFor != null)
            {
                return co.waitFor.done && Time.frameCount > co.waitFrame;
            }
            if (Time.frameCount <= co.waitFrame)
            {
                return false;
            }
            return Time.timeD + 1e-6 >= co.waitUntil;
        }

        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAllOf(Component c)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, c))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAllOn(GameObject go)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!ReferenceEquals(co.owner, null) && ReferenceEquals(co.owner.owner, go))
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running.ToArray())
            {
                co.done = true;
            }
            running.Clear();
        }
    }
}
